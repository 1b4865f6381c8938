/*
 * Fills a category drop-down after a prompt item valued 0, by handing a copy of the cached
 * category table to Cat_AddEdit.CreateLevelDropDown.
 */
using System.Web.UI.WebControls;

public class DdlHelper
{
    /// <summary>
    /// 类别树形下拉框，首项 ==请选择类别==(值为0)
    /// </summary>
    public static void BindDdl(DropDownList ddl)
    {
        ddl.Items.Clear();
        ddl.Items.Add(new ListItem("==请选择类别==", "0"));
        // Passing a copy keeps the shared cached table out of the callee's hands.
        new purchase.purchase.Cat_AddEdit().CreateLevelDropDown(ddl, CategoryHelper.GetCategories().Copy());
    }
}
