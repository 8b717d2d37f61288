<%@ Page Language="C#" %>
<%@ Register TagPrefix="sm" Namespace="DrameTec.SlideMenu" Assembly="DrameTec.SlideMenu" %>
<html>
<body>
<form id="Form1" runat="server">
	<sm:SlideMenu ID="FromXml" runat="server" XmlPath="menu.xml" />
</form>
</body>
</html>
