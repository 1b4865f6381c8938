using System;
using System.Web.UI;

namespace ellera.ellera
{
    public partial class basic : MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
