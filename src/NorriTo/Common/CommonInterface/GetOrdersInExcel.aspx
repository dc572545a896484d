<%@ Page Language="C#" CodeFile="GetOrdersInExcel.aspx.cs" Inherits="CommonInterface_GetOrdersInExcel" %>
