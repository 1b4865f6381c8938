/*
 * Tab strip whose IsHover gives "active" to the tab equal to CurrentIndex and an empty class to
 * every other tab.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace purchase.UserControl
{
    public partial class RkTab : System.Web.UI.UserControl
    {
        /// <summary>
        /// Defaults to 0, so tab 0 is active unless the host sets another value.
        /// </summary>
        public int CurrentIndex = 0;
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 判断选项卡是高亮
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public string IsHover(int i)
        {
            if (i == CurrentIndex)
            {
                return "active";
            }
            return "";
        }
    }
}
