<%@ Page Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="ProjectProposal.Default" %>

<asp:Content ContentPlaceHolderID="DemoTitle" runat="server">Project Proposal</asp:Content>
<asp:Content ContentPlaceHolderID="DemoBody" runat="server">
    <ul>
        <li><a href="templates/Part1.aspx">Part 1: the proposal</a></li>
        <li><a href="Part2.aspx">Part 2: the proposal with its team and costs</a></li>
        <li><a href="Part3.aspx">Part 3: as Part 2, without the template's last slide</a></li>
    </ul>
</asp:Content>
