using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace ellera.ellera
{
    public partial class mat_sup_relation : System.Web.UI.Page
    {

        public bool isen = false;
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
