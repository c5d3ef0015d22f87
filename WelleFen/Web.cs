/*
 * Fills a visible link and a hidden input from an optional integer ID, and can render an HTML
 * control to a string. Every SetHTMLUID overload forwards to the seven-argument version. Overloads
 * that omit them supply a null button and the text "<NONE>", and the NullableInt forms pass its
 * IsNull and ID.
 */
using System.Web.UI.HtmlControls;
using System.Web.UI;
namespace WelleFen
{
	public class Web
	{
		public static void SetHTMLUID(bool p_fUIDIsNull, int p_iUID, string p_tUIDText, HtmlGenericControl p_oUIDLink, HtmlInputHidden p_oUID)
		{
			WelleFen.Web.SetHTMLUID(p_fUIDIsNull, p_iUID, p_tUIDText, p_oUIDLink, p_oUID, (HtmlInputButton)null, "<NONE>");
		}
		public static void SetHTMLUID(NullableInt oUID, string p_tUIDText, HtmlGenericControl p_oUIDLink, HtmlInputHidden p_oUID)
		{
			WelleFen.Web.SetHTMLUID(oUID.IsNull, oUID.ID, p_tUIDText, p_oUIDLink, p_oUID, (HtmlInputButton)null, "<NONE>");
		}
		public static void SetHTMLUID(bool p_fUIDIsNull, int p_iUID, string p_tUIDText, HtmlGenericControl p_oUIDLink, HtmlInputHidden p_oUID, string p_tNoneText)
		{
			WelleFen.Web.SetHTMLUID(p_fUIDIsNull, p_iUID, p_tUIDText, p_oUIDLink, p_oUID, (HtmlInputButton)null, p_tNoneText);
		}
		public static void SetHTMLUID(NullableInt oUID, string p_tUIDText, HtmlGenericControl p_oUIDLink, HtmlInputHidden p_oUID, string p_tNoneText)
		{
			WelleFen.Web.SetHTMLUID(oUID.IsNull, oUID.ID, p_tUIDText, p_oUIDLink, p_oUID, (HtmlInputButton)null, p_tNoneText);
		}
		public static void SetHTMLUID(bool p_fUIDIsNull, int p_iUID, string p_tUIDText, HtmlGenericControl p_oUIDLink, HtmlInputHidden p_oUID, HtmlInputButton p_oButton)
		{
			WelleFen.Web.SetHTMLUID(p_fUIDIsNull, p_iUID, p_tUIDText, p_oUIDLink, p_oUID, p_oButton, "<NONE>");
		}
		public static void SetHTMLUID(NullableInt oUID, string p_tUIDText, HtmlGenericControl p_oUIDLink, HtmlInputHidden p_oUID, HtmlInputButton p_oButton)
		{
			WelleFen.Web.SetHTMLUID(oUID.IsNull, oUID.ID, p_tUIDText, p_oUIDLink, p_oUID, p_oButton, "<NONE>");
		}
		/// <summary>
		/// Renders the control through an HtmlTextWriter over a StringWriter and returns the
		/// collected markup.
		/// </summary>
		public static string RenderControl(HtmlControl ctl)
		{
			System.IO.StringWriter writer = new System.IO.StringWriter();
			HtmlTextWriter w = new HtmlTextWriter(writer);
			ctl.RenderControl(w);
			return writer.GetStringBuilder().ToString();
		}
		/// <summary>
		/// For a null ID only the link text changes, so the hidden input keeps its previous value;
		/// otherwise ID 42 gives link text p_tUIDText and hidden value "42".
		/// </summary>
		public static void SetHTMLUID(bool p_fUIDIsNull, int p_iUID, string p_tUIDText, HtmlGenericControl p_oUIDLink, HtmlInputHidden p_oUID, HtmlInputButton p_oButton, string p_tNoneText)
		{
			if( p_fUIDIsNull )
				p_oUIDLink.InnerText = p_tNoneText;
			else
			{
				p_oUIDLink.InnerText = p_tUIDText;
				p_oUID.Value = p_iUID.ToString();
			}
			// The button is enabled exactly when an ID is present; a null button is skipped.
			if( p_oButton != null )
				p_oButton.Disabled = p_fUIDIsNull;
		}
	}
}
