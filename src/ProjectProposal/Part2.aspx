<%@ Page Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="Part2.aspx.cs" Inherits="ProjectProposal.Part2" %>

<asp:Content ContentPlaceHolderID="DemoTitle" runat="server">Part 2: team and costs</asp:Content>
<asp:Content ContentPlaceHolderID="DemoBody" runat="server">
    <p>Builds a deck that holds the proposal, then its team and its costs in tables of ten rows a slide.</p>
    <asp:Button ID="RunReport" runat="server" Text="Run Report" OnClick="RunReport_Click" />
    <asp:Label ID="ErrorLabel" runat="server" Visible="false" />
</asp:Content>
