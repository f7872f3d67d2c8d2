<%@ Application Codebehind="Global.asax.cs" Inherits="Applications.Web.AlarmViewer.MvcApplication" Language="C#" %>
