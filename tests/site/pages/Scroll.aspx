<%@ Page Language="C#" %>
<%@ Register TagPrefix="sp" Namespace="DrameTec.Splitter" Assembly="DrameTec.Splitter" %>
<html>
<body>
<form id="Form1" runat="server">
	<asp:Button ID="Post" runat="server" Text="Post back" />
	<sp:Splitter ID="Both" runat="server" SynchronizedScrolling="true" WidthLeftMin="100" WidthLeftMax="300" CSSDivider="D" HideBeforeLoad="both">
		<LeftPanel><div style="width:1500px; height:3000px">left</div></LeftPanel>
		<RightPanel><div style="width:1500px; height:3000px">right</div></RightPanel>
	</sp:Splitter>
</form>
<style type="text/css">.D { width: 8px; background: #999; }</style>
</body>
</html>
