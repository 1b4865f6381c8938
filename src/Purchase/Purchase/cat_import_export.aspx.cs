/*
 * Shows only one of the import and export panels, chosen by the types query value. "import" hides
 * the export panel and "export" hides the import panel, while any other or missing value leaves
 * both visible.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;

namespace purchase.purchase
{
    public class cat_import_export : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Panel pnl_export;
        protected System.Web.UI.WebControls.Panel pnl_import;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["types"] == "import")
            {
                pnl_export.Visible = false;
            }
            if (Request.QueryString["types"] == "export")
            {
                pnl_import.Visible = false;
            }
        }
    }
}
