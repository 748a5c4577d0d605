<%@ Application Inherits="TFC.MvcApplication" Language="C#" %>
