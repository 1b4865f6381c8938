/*
 * Appends one list item link for each users_dept catname, in orderid order, to the Literal's text,
 * using the name as both the rel value and the link text.
 */
using System.Data;

public class VoteHelper
{
    public static void SetPopDept(System.Web.UI.WebControls.Literal lb_dept)
    {
        DataSet ds = DBHelper.Instance.ExeDataSet(" select catname from users_dept order by orderid asc");
        int i = 0;
        foreach (DataRow dr in ds.Tables[0].Rows)
        {

            lb_dept.Text += "    <li><a href=# rel=" + dr["catname"] + ">" + dr["catname"] + "</a></li>";
            i++;
        }
    }

}
