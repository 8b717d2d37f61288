<%@ Page Language="C#" %>
<%@ Register TagPrefix="sm" Namespace="DrameTec.SlideMenu" Assembly="DrameTec.SlideMenu" %>
<%@ Register TagPrefix="sp" Namespace="DrameTec.Splitter" Assembly="DrameTec.Splitter" %>
<script runat="server">
	void Item_Click(object sender, EventArgs e)
	{
		Clicked.Text = ((DrameTec.SlideMenu.SlideMenuItem)sender).ID + " clicked, SelectedId " + Menu1.SelectedId;
	}
</script>
<html>
<head>
	<title>SlideMenu and Splitter</title>
	<style type="text/css">
		body { margin: 0; font: 13px sans-serif; }
		.SplitterDivider { width: 6px; background: #bbb; }
		.SplitterResizeBar { width: 6px; background: #666; }
		.SplitterRightPanel { padding: 0 10px; }
		.Menu { width: 180px; }
		.Parent, .ParentOver, .ParentSelected { padding: 4px; margin-top: 2px; background: #ddd; cursor: pointer; }
		.ParentOver { background: #eee; }
		.ParentSelected { background: #8ac; color: #fff; }
		.ChildrenBox { background: #f4f4f4; }
		.Child, .ChildOver, .ChildSelected { padding: 3px 12px; cursor: pointer; }
		.ChildOver { text-decoration: underline; }
		.ChildSelected { font-weight: bold; }
	</style>
</head>
<body>
<form id="Form1" runat="server">
	<sp:Splitter ID="Splitter1" runat="server" WidthLeftMin="150" WidthLeftMax="400" WidthLeftDefault="200" FooterHeight="30" CSSDivider="SplitterDivider" CSSResizeBar="SplitterResizeBar" CSSRightPanel="SplitterRightPanel">
		<LeftPanel>
			<sm:SlideMenu ID="Menu1" runat="server" AutoPostBack="true" Height="90" CSSMenu="Menu" CSSParent="Parent" CSSParentOver="ParentOver" CSSParentSelected="ParentSelected" CSSChildrenBox="ChildrenBox" CSSChild="Child" CSSChildOver="ChildOver" CSSChildSelected="ChildSelected">
				<MenuItems>
					<sm:Parent ID="Fruit" InnerHtml="Fruit" />
					<sm:Child ID="Apple" InnerHtml="Apple" />
					<sm:Child ID="Pear" InnerHtml="Pear" OnClick="Item_Click" />
					<sm:Child ID="Plum" InnerHtml="Plum" />
					<sm:Child ID="Cherry" InnerHtml="Cherry" />
					<sm:Child ID="Fig" InnerHtml="Fig" />
					<sm:Parent ID="Vegetables" InnerHtml="Vegetables" />
					<sm:Child ID="Leek" InnerHtml="Leek" />
					<sm:Child ID="Bean" InnerHtml="Bean" />
					<sm:Parent ID="Help" InnerHtml="Help" OnClientClick="document.title = 'Help';" />
				</MenuItems>
			</sm:SlideMenu>
		</LeftPanel>
		<RightPanel>
			<h2>SlideMenu and Splitter</h2>
			<p><asp:Label ID="Clicked" runat="server" Text="Pick Pear in the menu." /></p>
			<p>Drag the grey divider to resize the panels; the width is kept in a cookie.</p>
		</RightPanel>
	</sp:Splitter>
</form>
</body>
</html>
