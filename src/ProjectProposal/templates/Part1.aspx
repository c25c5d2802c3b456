<%@ Page Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="Part1.aspx.cs" Inherits="ProjectProposal.templates.Part1" %>

<asp:Content ContentPlaceHolderID="DemoTitle" runat="server">Part 1: the proposal</asp:Content>
<asp:Content ContentPlaceHolderID="DemoBody" runat="server">
    <p>Builds a one-slide deck that holds the proposal's name, dates, status, leader, estimate and summary.</p>
    <asp:Button ID="RunReport" runat="server" Text="Run Report" OnClick="RunReport_Click" />
    <asp:Label ID="ErrorLabel" runat="server" Visible="false" />
</asp:Content>
