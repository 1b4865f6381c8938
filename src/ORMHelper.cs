/*
 * Maps the direct child controls of a Panel onto the columns of one database table, so that a web
 * form can insert, load and update a single row. Only TextBox, DropDownList and RadioButtonList
 * children take part. Each column name is the control's ClientID with its type prefix (dt_, ddl_
 * or rbl_) removed. Add and Edit build an insert or update statement whose control values go
 * through numbered SqlParameters from AddParam, and they also stamp the operator id, operator name
 * and dates. Restore reads a row by id back into the same controls. All three take an exclusion
 * list of control IDs separated by commas or semicolons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;

public class ORMHelper
{
    private static string AddParam(List<SqlParameter> sps, string value)
    {
        string name = "@p" + sps.Count.ToString();
        sps.Add(new SqlParameter(name, value ?? ""));
        return name;
    }

    /// <summary>
    /// 添加数据
    /// </summary>
    /// <param name="pnl">容器ID</param>
    /// <param name="dbName">数据库名称</param>
    /// <param name="excludeID">不包含主键名称</param>
    /// <returns></returns>
    public static Object Add(Panel pnl, string dbName,string excludeID)
    {
        // The user id is later concatenated into the SQL as a number, while the user name goes in
        // as a parameter.
        int uid = UserHelper.GetUserId;
        string uname = UserHelper.GetUserName;
        // Normalizes the exclusion list so that "a,b" becomes ";a;b;". Each test for ";id;" then
        // matches a whole ID only, so "a" does not match "ab". An empty list becomes ";", which
        // excludes nothing.
        excludeID= excludeID.Replace(",", ";");
        if (!excludeID.StartsWith(";")){
            excludeID = ";" + excludeID; 
        }

        if (!excludeID.EndsWith(";")){
            excludeID = excludeID +";" ;
        }

        List<SqlParameter> sps = new List<SqlParameter>();
        // createdate and opdate open the column list and are matched by the two getdate() values
        // that open the values list.
        string insSql = " insert into  " + dbName + " (createdate,opdate, ";

        //拼接插入字段
        string ctrlID = "";
        foreach (Control cn in pnl.Controls)
        {
            ctrlID = cn.ClientID;
            if ((cn as TextBox) != null)
            {
                if (!excludeID.Contains(";" + ctrlID + ";"))
                {
                    if (ctrlID.StartsWith("dt_"))
                    {
                        // Strips the three-character prefix, so "dt_birthday" becomes column
                        // "birthday".
                        insSql = insSql + ctrlID.Substring(3) + ", ";
                    }
                    else
                    {
                        insSql = insSql + ctrlID + ", ";
                    }
                }
            }
            if ((cn as DropDownList) != null)
            {
                if (!excludeID.Contains(";" + ctrlID + ";"))
                {
                    if (ctrlID.StartsWith("ddl_"))
                    {
                        // Strips the four-character prefix, so "ddl_city" becomes column "city";
                        // rbl_ below works the same way.
                        insSql = insSql + ctrlID.Substring(4) + ", ";
                    }
                    else
                    {
                        insSql = insSql + ctrlID + ", ";
                    }
                }
            }
            if ((cn as RadioButtonList) != null)
            {
                if (!excludeID.Contains(";" + ctrlID + ";"))
                {
                    if (ctrlID.StartsWith("rbl_"))
                    {
                        insSql = insSql + ctrlID.Substring(4) + ", ";
                    }
                    else
                    {
                        insSql = insSql + ctrlID + ", ";
                    }
                }
            }
        }
        // The value pass below must visit the same controls in the same order, with the same
        // exclusion tests, or the columns and values no longer line up.
        insSql = insSql + " opname,opuid)  values( getdate(), getdate(), ";

        //拼接插入值
        foreach (Control cn in pnl.Controls)
        {
            ctrlID = cn.ClientID;
            if ((cn as TextBox) != null)
            {
                TextBox tb = cn as TextBox;
                if (!excludeID.Contains(";" + ctrlID + ";"))
                {
                    if (ctrlID.StartsWith("dt_"))
                    {
                        // An empty date writes the literal '1900-1-1' instead of a parameter.
                        // Restore turns that date back into an empty box.
                        if (tb.Text == "")
                        {
                            insSql = insSql + "'1900-1-1', ";
                        }
                        else
                        {
                            insSql = insSql + AddParam(sps, tb.Text) + " ,";
                        }

                    }
                    else
                    {
                        // Line breaks are stored as <br>, and Restore converts them back.
                        insSql = insSql + AddParam(sps, tb.Text.Replace("\r\n", "<br>")) + " ,";
                    }
                }
            }
            if ((cn as DropDownList) != null)
            {
                if (!excludeID.Contains(";" + ctrlID + ";"))
                {
                    insSql = insSql + AddParam(sps, (cn as DropDownList).SelectedItem.Value) + " ,";
                }
            }
            if ((cn as RadioButtonList) != null)
            {
                if (!excludeID.Contains(";" + ctrlID + ";"))
                {
                    insSql = insSql + AddParam(sps, (cn as RadioButtonList).SelectedItem.Value) + " ,";
                }
            }
        }
        // Each value above ends in a comma, so the operator name parameter and the numeric uid
        // close the list. scope_identity() in the same batch returns the id of the row just
        // inserted, which ExeScalar passes back.
        insSql = insSql + " " + AddParam(sps, uname) + "," + uid.ToString() + " ) ;   select scope_identity();";

        Object newId = DBHelper.Instance.ExeScalar(insSql, sps.ToArray());

        // After the insert only the TextBoxes are cleared; list selections stay as they were.
        foreach (Control cn in pnl.Controls)
        {
            if ((cn as TextBox) != null)
            {
                TextBox tb = cn as TextBox;
                tb.Text = "";
            }
        }

        return newId;
    }


    /// <summary>
    /// 从数据库还原页面数据
    /// </summary>
    /// <param name="pnl"></param>
    /// <param name="id"></param>
    /// <param name="dbname"></param>
    /// <param name="excludeID"></param>
    public static void Restore(Panel pnl, int id, string dbname, string excludeID)
    {
        excludeID = excludeID.Replace(",", ";");
        if (!excludeID.StartsWith(";"))
        {
            excludeID = ";" + excludeID;
        }

        if (!excludeID.EndsWith(";"))
        {
            excludeID = excludeID + ";";
        }


        string db_field = "";
        // id is an int, so it is concatenated directly into the query.
        string db_select = " select * from " + dbname + " where id=" + id.ToString();

        DataSet ds = DBHelper.Instance.ExeDataSet(db_select);
        // If no row has this id, every control is left untouched.
        if (ds.Tables[0].Rows.Count > 0)
        {
            string ctrlID = "";
            DataRow dr = ds.Tables[0].Rows[0];
            foreach (Control cn in pnl.Controls)
            {
                // ctrlID keeps the prefix for the exclusion test, while db_field is stripped to
                // the column name.
                ctrlID = db_field = cn.ClientID;
                if ((cn as TextBox) != null)
                {
                    if (!excludeID.Contains(";" + ctrlID + ";"))
                    {
                        TextBox tb = cn as TextBox;
                        if (db_field.StartsWith("dt_"))
                        {
                            db_field = db_field.Substring(3);
                            // DateTime.Parse throws on an empty or non-date value. The empty catch
                            // then leaves the box's previous text in place.
                            try
                            {
                                //如果为空，会出现异常
                                tb.Text = DateTime.Parse(dr[db_field].ToString()).ToString("yyyy-MM-dd");                                
                            }
                            catch
                            {
                                
                            }

                            // The placeholder '1900-1-1' written by Add and Edit formats as
                            // "1900-01-01" and is shown as blank.
                            if (tb.Text == "1900-01-01")
                            {
                                tb.Text = "";
                            }
                            
                        }
                        else
                        {
                            tb.Text = dr[db_field].ToString().Replace("<br>", "\r\n");
                        }
                        
                    }

                }
                if ((cn as DropDownList) != null)
                {
                    if (!excludeID.Contains(";" + ctrlID + ";"))
                    {
                        if (db_field.StartsWith("ddl_"))
                        {
                            db_field = db_field.Substring(4);
                        }
                        DropDownList ddl = cn as DropDownList;
                        try
                        {
                            // FindByValue returns null when no item has the stored value. The
                            // resulting exception, like one for a missing column, is swallowed, so
                            // the list keeps its current selection.
                            ddl.Items.FindByValue(dr[db_field].ToString()).Selected = true;
                        }
                        catch
                        {
                            
                        }
                    }
                }
                if ((cn as RadioButtonList) != null)
                {
                    if (!excludeID.Contains(";" + ctrlID + ";"))
                    {
                        if (db_field.StartsWith("rbl_"))
                        {
                            db_field = db_field.Substring(4);
                        }
                        RadioButtonList rbl = cn as RadioButtonList;
                        try
                        {
                            rbl.Items.FindByValue(dr[db_field].ToString()).Selected = true;
                        }
                        catch
                        {
                            
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Updates the row with the given id from the Panel's controls, using the same naming and
    /// exclusion rules as Add, and returns the id unchanged.
    /// </summary>
    public static int Edit(Panel pnl, int id, string dbName,string excludeID)
    {
        int uid = UserHelper.GetUserId;
        string uname = UserHelper.GetUserName;
        excludeID = excludeID.Replace(",", ";");
        if (!excludeID.StartsWith(";"))
        {
            excludeID = ";" + excludeID;
        }

        if (!excludeID.EndsWith(";"))
        {
            excludeID = excludeID + ";";
        }

        //拼接更新语句
        List<SqlParameter> sps = new List<SqlParameter>();
        // The operator fields come first, so the operator name is always @p0 here.
        string ups = " update  " + dbName + "  set opuid=" + uid.ToString() + ", opname=" + AddParam(sps, uname) + ", ";

        //合并字段和值，生成更新语句
        string db_field = "";
        foreach (Control cn in pnl.Controls)
        {
            db_field = cn.ClientID;
            if ((cn as TextBox) != null)
            {
                TextBox tb = cn as TextBox;
                if (!excludeID.Contains(";" + db_field + ";"))
                {

                    if (db_field.StartsWith("dt_"))
                    {
                        //可空的日期字段，去掉 dt_ 前缀

                        db_field = db_field.Substring(3);

                        if (string.IsNullOrEmpty(tb.Text))
                        {
                            // An empty date is stored as the '1900-1-1' placeholder, matching Add.
                            ups = ups + "   " + db_field + "= '1900-1-1', ";
                        }
                        else
                        {
                            ups = ups + "   " + db_field + "= " + AddParam(sps, tb.Text) + ", ";
                        }

                    }
                    else
                    {
                        // Besides converting line breaks to <br>, this also drops single quotes
                        // from the text, which Add does not do.
                        ups = ups + "   " + db_field + "= " + AddParam(sps, tb.Text.Replace("\r\n", "<br>").Replace("'","")) + " ,";
                    }

                }

            }
            if ((cn as DropDownList) != null)
            {
                if (!excludeID.Contains(";" + db_field + ";"))
                {
                    if (db_field.StartsWith("ddl_"))
                    {
                        db_field = db_field.Substring(4);
                    }
                    ups = ups + "   " + db_field + "= " + AddParam(sps, (cn as DropDownList).SelectedItem.Value) + " ,";
                }
            }
            if ((cn as RadioButtonList) != null)
            {
                if (!excludeID.Contains(";" + db_field + ";"))
                {
                    if (db_field.StartsWith("rbl_"))
                    {
                        db_field = db_field.Substring(4);
                    }
                    ups = ups + "   " + db_field + "= " + AddParam(sps, (cn as RadioButtonList).SelectedItem.Value) + " ,";
                }
            }
        }

        // Every set clause above ends with a comma, so opdate=getdate() closes the list before the
        // where clause.
        ups = ups + "  opdate=getdate() where id=" + id.ToString();

        // The affected-row count is not checked. The caller gets back the id it passed in, even if
        // no row matched.
        DBHelper.Instance.ExeNonquery(ups, sps.ToArray());

        return id;
    }
}
