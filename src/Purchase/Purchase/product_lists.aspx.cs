/*
 * Shows a category tree with a product list filtered by the selected node. On first load, rows
 * from v_cattree become TreeView nodes, built recursively from parent 0. The ListView's data
 * source reads the selected node value as @pid. The pinyin and delete buttons read a comma list of
 * ids posted in hf_ids and keep only the integer entries. Pinyin regenerates the initials for
 * those categories, delete removes them, and both then rebind the list.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Collections.Generic;

namespace purchase.purchase
{
    public partial class Product_Lists : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {



            if (!this.Page.IsPostBack)
            {
                // Top-level rows (parentid 0) show the bare name; every other row appends its
                // count, e.g. "Paper(12)".
                DataSet ds = DBHelper.Instance.ExeDataSet(@"  select id,

 case  parentid
 when 0 then catname
  
else
 catname+'('+CONVERT(nvarchar(10),count)+')'  
 end   CatName,

 Parentid  
  
  from v_cattree  order  by  catname asc   ");
                DataTable dt = ds.Tables[0];
                CreateTreeViewRecursive(TreeView1, dt, 0, "");

            }
            else
            {
                // Every postback removes the "purchase_products" cache entry, so its next reader
                // has to rebuild it.
                Cache.Remove("purchase_products");
            }
        }
        /// <summary>
        /// Returns "theread" only when both values parse and current is below a non-zero min. For
        /// example, current 3 and min 5 give "theread"; min 0, an empty min, or input that doesn't
        /// parse gives "".
        /// </summary>
        public string isread(object current, object min)
        {
            try
            {
                if (min.ToString() == "0")
                    return "";

                if (min.ToString() == "")
                    return "";

                if (int.Parse(current.ToString()) < int.Parse(min.ToString()))
                {
                    return "theread";
                }
            }
            catch {
                return "";
            }

            return "";
        }



        protected void TreeView1_SelectedNodeChanged(object sender, EventArgs e)
        {
            ListView1.DataBind();

        }

        protected void SqlDataSource1_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
        {
            if (!string.IsNullOrEmpty(TreeView1.SelectedValue))
            {
                // With no node selected, the parameter keeps whatever default the data source
                // declares.
                e.Command.Parameters["@pid"].Value = TreeView1.SelectedValue;
            }
        }

        protected void btn_search_Click(object sender, EventArgs e)
        {
            ListView1.DataBind();            
        }


        protected void btn_pinyin_Click(object sender, EventArgs e)
        {
            // Entries that fail int.TryParse are dropped, so "4, x,7" becomes "4,7"; if nothing is
            // left, the IN list is empty.
            string ids = string.Join(",", (Request["hf_ids"] ?? "").Split(',').Select(s => s.Trim()).Where(s => { int n; return int.TryParse(s, out n); }));

            string sql = " select id, catname, pinyin from purchase_categories where Id in (" + ids + ") ";
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            sql = "";
            // Builds one batch of UPDATE statements, one per category row returned, which runs in
            // a single call.
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                sql = sql + " update purchase_categories set pinyin='" + Pinyin.GetFirst(row["catname"].ToString()).Replace("'", "''") + "' where id=" + row["id"] + " ; ";
            }
            DBHelper.Instance.ExeNonquery(sql);
            ListView1.DataBind();
        }



        protected void btn_del_Click(object sender, EventArgs e)
        {

            string ids = string.Join(",", (Request["hf_ids"] ?? "").Split(',').Select(s => s.Trim()).Where(s => { int n; return int.TryParse(s, out n); }));

            string sql = " delete from purchase_categories where Id in (" + ids + ") ";            
            DBHelper.Instance.ExeNonquery(sql);
            ListView1.DataBind();
        }

        public static void CreateTreeViewRecursive(TreeView tv, DataTable dataSource, int parentid, string url)
        {
            CreateTreeViewRecursive(tv.Nodes, dataSource, parentid, url);
        }

        private static void CreateTreeViewRecursive(TreeNodeCollection nodes, DataTable dataSource, int parentid, string url)
        {
            // Select filters the in-memory rows by parentid, and each child's id becomes the
            // parent for the next level, so the tree is as deep as the data. A cycle in the parent
            // ids would recurse without end.
            DataRow[] rows = dataSource.Select(string.Format("parentid={0}", parentid));
            foreach (DataRow row in rows)
            {
                TreeNode node = new TreeNode();
                node.Text = (string)row["catname"];
                node.Value = row["id"].ToString();
                // With an empty url, as the page passes, nodes stay selectable instead of becoming
                // links, so SelectedNodeChanged can fire.
                if (url != "")
                {
                    node.NavigateUrl = url + "?id=" + row["id"].ToString();
                }
                nodes.Add(node);
                CreateTreeViewRecursive(node.ChildNodes, dataSource, int.Parse(node.Value), url);
            }
        }
    }
}
