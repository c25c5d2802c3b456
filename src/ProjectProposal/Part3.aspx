<%@ Page Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="Part3.aspx.cs" Inherits="ProjectProposal.Part3" %>

<asp:Content ContentPlaceHolderID="DemoTitle" runat="server">Part 3: without the last slide</asp:Content>
<asp:Content ContentPlaceHolderID="DemoBody" runat="server">
    <p>Builds the Part 2 deck from its own template, then takes the template's last slide out of it.</p>
    <asp:Button ID="RunReport" runat="server" Text="Run Report" OnClick="RunReport_Click" />
    <asp:Label ID="ErrorLabel" runat="server" Visible="false" />
</asp:Content>
