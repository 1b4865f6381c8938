/*
 * Shows the stock effect of one request's unprocessed detail lines and, on submit, marks that
 * request as given and takes the quantities out of stock. The request id comes from the query
 * string on every load, because the submit handler needs it too. On submit, the list row is
 * updated first. The stock and detail updates run only if that first update changed a row. The
 * product cache is then cleared and the dialog in the parent window is closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data;
using System.Data.SqlClient;
using Purchase;
namespace  purchase.purchase
{
    public class fh : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected GridView gv_list;
        protected TextBox txt_note;
        protected Button btnSubmit;

        /// <summary>
        /// These are reset on every request. Page_Load fills them before any control event runs, so
        /// btnSubmit_Click relies on the id parsed there.
        /// </summary>
        public int uid = 0;
        public int id = 0;
        public string name = "";
        public string dept = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // This runs on postbacks as well as the first load. int.Parse throws when "id" is
            // missing or not numeric.
            id = int.Parse(Request.QueryString["id"]);

            uid = UserHelper.GetUserId;
            name = UserHelper.GetUserName;

            dept = UserHelper.GetDeptname;

            if (!this.Page.IsPostBack)
            {
                // Only detail lines with isfh=0 are joined to their category. result is stock
                // minus the requested number, so 10 in store with 3 requested shows 7.
                string sql = " select  catname, currentInStore,appnum, (currentInStore-appnum) as result  from purchase_categories inner join  ( select product_id, number as appnum from  purchase_sessiondetails where sid=" + id + " and isfh=0 ) A  on A.product_id=purchase_categories.id";

                gv_list.DataSource = DBHelper.Instance.ExeDataSet(sql);
                gv_list.DataBind();

            }



        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            string note = txt_note.Text;

            SqlParameter[] parms = new SqlParameter[]{

                                                  new SqlParameter("@id", id),
                                            
                                                   new SqlParameter("@fhnote", note)
                                              };

            // The isgive=0 condition lets this update succeed only once per list. A repeated
            // submit changes no rows, so the stock is not reduced twice. isnull turns a null note
            // into '' before the new note is appended after a space.
            string sql = " update purchase_session_lists    set isgive=1 ,  fhnote=isnull(fhnote,'')+' '+@fhnote where id=" + id + " and isgive=0; ";

            if (DBHelper.Instance.ExeNonquery(sql, parms) > 0)
            {

            sql = "";
            DataSet ds = DBHelper.Instance.ExeDataSet("select product_id, number from  purchase_sessiondetails where isfh=0 and sid=" + id);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {

                // One update statement is added per unprocessed detail row, and the whole batch
                // runs in a single call. With two rows the string holds two statements.
                sql = sql + " update purchase_categories set currentInStore=currentInStore-(" + dr["number"] + ")  where id=" + dr["product_id"] + " ; ";

            }


            DBHelper.Instance.ExeNonquery(sql);

            // The lines are flagged after the stock is reduced, so the query above will not pick
            // them up again.
            sql = " update purchase_sessiondetails set isfh=1 where sid=" + id + "";
            DBHelper.Instance.ExeNonquery(sql);
            }


            // This runs whether or not any row was updated.
            Cache.Remove("purchase_products");
           


            // The element '_a_' plus the id is hidden in the parent page, and the current layer
            // frame is closed.
            string jsstr = "<script>  parent.document.getElementById('_a_" + id + "').style.display = 'none'; parent.document.getElementById('_a_" + id + "').style.display = 'none';     var index = parent.layer.getFrameIndex(window.name); parent.layer.close(index); </script>";
            this.RegisterClientScriptBlock("exess", jsstr);
        }
    }
}
