/*
 * Code-behind for a page whose load handler does nothing, so the markup renders unchanged.
 */
using System.Web.UI;

namespace Purchase.Purchase
{
    public partial class _default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {

        }
    }
}
