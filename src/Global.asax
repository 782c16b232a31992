<%@ Application Codebehind="Global.asax.cs" Inherits="ShoesShop.MvcApplication" Language="C#" %>
