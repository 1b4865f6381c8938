using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Purchase.BLL;

namespace purchase.purchase
{
    public class Ck_MyList : System.Web.UI.Page
    {
        protected RadioButtonList rbl_status;
        protected CheckBox cb_showonly;
        protected TextBox txt_start;
        protected TextBox txt_end;
        protected TextBox txt_key;
        protected Button btnsearch;
        protected ListView lv_lists;
        protected DataPager DataPager1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Bind();
            }
        }
        public void Bind()
        {
            int uid = MOSS.UserHelper.GetUserId;
            string sql = " select issubmit,  process, id,appusername,appdept,specs, auditstatus, createdate , product, useritname, useritdept,isgive   from purchase_session_lists where 1=1";

            if (rbl_status.SelectedItem.Value != "")
            {
                sql = sql + " and auditstatus=" + int.Parse(rbl_status.SelectedItem.Value).ToString() + " ";
            }
            if (cb_showonly.Checked)
            {
                sql = sql + " and isgive=0 and process=1 and auditstatus=1  ";
            }
            if (txt_start.Text != "")
            {
                sql += " and createdate>='"+DateTime.Parse(txt_start.Text).ToString()+"'";
            }
            if (txt_end.Text != "")
            {
                sql += " and createdate<'" + DateTime.Parse(txt_end.Text).AddDays(1).ToString() + "'";
            }
            if (txt_key.Text != "")
            {
                if (txt_key.Text.Length > 20)
                {
                    txt_key.Text = txt_key.Text.Substring(0, 18);
                }
                sql = sql + " and product+' '+specs like '%" + txt_key.Text.Replace("'", "''") + "%' ";
            }

            sql = sql + " and (appuid=" + uid.ToString() + ") ";
            sql += "  order by id desc  ";
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            lv_lists.DataSource = ds;
            lv_lists.DataBind();
        }
        protected void lv_lists_ItemCommand(object sender, ListViewCommandEventArgs e)
        {
            if (e.CommandName.ToLower() == "del")
            {
                string sj = e.CommandArgument.ToString();
                PurchaseHelper.CancelApply(sj);
                Bind();
            }
        }
        protected void lv_lists_ItemDataBound(object sender, ListViewItemEventArgs e)
        {
            if (e.Item.ItemType == ListViewItemType.DataItem)
            {
                DataRowView drv=e.Item.DataItem as DataRowView;
                Button btn_del = e.Item.FindControl("btn_del")as Button;
                PlaceHolder ph_print = e.Item.FindControl("ph_print") as PlaceHolder;
                bool bot = false;
                bool is_give = false;
                if (drv["process"].ToString() == "2"||drv["process"].ToString()=="4")
                {
                    bot = true;
                }
                else
                {
                    bot = false;
                }
                if (drv["isgive"].ToString()=="1"||drv["isgive"].ToString()=="2")
                {
                    is_give=true;
                }
                else
                {
                    is_give=false;
                }

                if (bot)
                {
                    ph_print.Visible = false;
                }
                if (bot || is_give)
                {
                    btn_del.Visible = false;
                }

            }
        }
        protected void cb_showonly_CheckedChanged(object sender, EventArgs e)
        {
            Bind();
        }
        protected void btnsearch_Click(object sender, EventArgs e)
        {
            Bind();

        }
        protected void rbl_status_SelectedIndexChanged(object sender, EventArgs e)
        {
            Bind();
        }
        protected void lv_lists_PagePropertiesChanging(object sender, PagePropertiesChangingEventArgs e)
        {
            //将DataPager控件的属性设置为ListView控件的属性.
            this.DataPager1.SetPageProperties(e.StartRowIndex, e.MaximumRows, false);

            this.Bind();//重新绑定每页数据.
        }
    }
}
