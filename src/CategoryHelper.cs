/*
 * Loads the category rows of purchase_categories once into the application cache and binds
 * drop-down lists from filtered views of that shared table. GetCategories is the only loader, and
 * the other methods build DataViews over its result. Changes to categories therefore appear only
 * after the "categories" cache entry is removed.
 */
using System.Data;
using System.Web;
using System.Web.UI.WebControls;

/// <summary>
/// 物品类别(purchase_categories 中 iscat=1)，缓存于 Cache["categories"]
/// </summary>
public class CategoryHelper
{
    public static DataTable GetCategories()
    {
        DataTable dt = HttpRuntime.Cache["categories"] as DataTable;
        if (dt == null)
        {
            dt = DBHelper.Instance.ExeDataSet(" select id, catname, parentid from purchase_categories where iscat=1 order by catname asc ").Tables[0];
            // The table is inserted with no expiry or dependency, so it stays cached until it is
            // removed or evicted, and all callers share this one instance.
            HttpRuntime.Cache.Insert("categories", dt);
        }
        return dt;
    }

    public static DataView GetTopCategory()
    {
        return new DataView(GetCategories(), "parentid=0", "", DataViewRowState.CurrentRows);
    }

    public static void BindCat1(DropDownList ddl)
    {
        Bind(ddl, "parentid=0");
    }

    public static void BindCat2(DropDownList cat1, DropDownList cat2)
    {
        // With no first-level choice the filter becomes parentid=-1, so the second list holds only
        // rows with that parentid, plus the 全部 entry.
        Bind(cat2, "parentid=" + (cat1.SelectedValue == "" ? "-1" : cat1.SelectedValue));
    }

    private static void Bind(DropDownList ddl, string filter)
    {
        ddl.DataSource = new DataView(GetCategories(), filter, "", DataViewRowState.CurrentRows);
        ddl.DataTextField = "catname";
        ddl.DataValueField = "id";
        ddl.DataBind();
        // DataBind replaces the list items, so the 全部 entry with an empty value is inserted again
        // after every bind.
        ddl.Items.Insert(0, new ListItem("全部", ""));
    }
}
