/*
 * Tab strip that highlights one tab: IsHover returns "active" when its argument equals
 * CurrentIndex, otherwise an empty string.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace purchase.UserControl
{
    public partial class InTab : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Defaults to 0; the host must set this before IsHover runs to highlight another tab.
        /// </summary>
        public int CurrentIndex = 0;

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
