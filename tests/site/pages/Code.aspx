<%@ Page Language="C#" %>
<%@ Register TagPrefix="sm" Namespace="DrameTec.SlideMenu" Assembly="DrameTec.SlideMenu" %>
<script runat="server">
	void Page_Load(object sender, EventArgs e)
	{
		if (IsPostBack)
			return;
		Built.AddParent("P1", "First");
		Built.AddChild("C1", "One");
		Built.AddChild("C2", "Two<br />lines<br />of<br />text");
		Built.AddParentAt("P0", "P1", "Zero", null, null, null);
		Built.AddChildAt("C0", "P1", "Nought", null, null, null, null);
	}
</script>
<html>
<body>
<form id="Form1" runat="server">
	<sm:SlideMenu ID="Built" runat="server" Height="0" MinimumChildrenHeight="50" />
	<asp:Button ID="Post" runat="server" Text="Post back" />
</form>
</body>
</html>
