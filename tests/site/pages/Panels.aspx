<%@ Page Language="C#" %>
<%@ Register TagPrefix="sp" Namespace="DrameTec.Splitter" Assembly="DrameTec.Splitter" %>
<html>
<body>
<form id="Form1" runat="server">
	<sp:Splitter ID="Urls" runat="server" LeftPanelUrl="panel.html" RightPanelUrl="menu.xml" Width="600">
		<LeftPanel>own left</LeftPanel>
		<RightPanel>own right</RightPanel>
	</sp:Splitter>
</form>
</body>
</html>
