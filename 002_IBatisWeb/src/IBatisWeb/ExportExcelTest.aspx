<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="../ExportExcelTest.aspx.cs" Inherits="ExportExcelTest" %>
