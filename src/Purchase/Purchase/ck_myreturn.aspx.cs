/*
 * Shows the current user's own 借用 requests, with filters for audit stage, return status, date
 * range and keyword. Bind assembles the query and always restricts it to the signed-in user's
 * appuid. Every filter control and button rebinds. The two status helpers and the item-bound
 * handler derive labels and button visibility from the same process, audit3status, isgive and
 * isreturn values. Row commands let the user cancel a request or start a return, then rebind.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;
using System.Data;
using System.Data.SqlClient;


namespace purchase.purchase
{
    public partial class ck_myreturn : System.Web.UI.Page
    {
        /// <summary>
        /// uid is set on every request before any Bind, so postback handlers also filter by the
        /// current user.
        /// </summary>
        int uid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            if (!Page.IsPostBack)
                Bind();



        }

        public void Bind()
        {
            // Interpolating CKType.借用 inserts the member name, not its number, so ck_type is
            // compared with the text 借用.
            string sql = $@" select return_date,  isreturn, process, id,appusername,appdept, audit3status,createdate , product, useritname, useritdept,isgive ,reason,specs  from purchase_session_lists where ck_type='{CKType.借用}' ";
            // These options combine audit3status and isgive: "0" pending, "-1" rejected, "1-0"
            // approved but not shipped, "1-1" approved and shipped. Each also requires process 1.
            // An empty or unknown value adds no condition.
            switch (ddl_auditstatus.SelectedItem.Value)
            {
                case "":
                    break;
                case "0":
                    sql += " and  audit3status=0 and   process=1  ";
                    break;
                case "-1":
                    sql += " and  audit3status=-1 and   process=1  "; break;
                case "1-0":
                    sql += " and  audit3status=1 and   process=1 and isgive=0  "; break;
                case "1-1":
                    sql += " and  audit3status=1 and   process=1 and isgive=1  ";
                    break;                
                default:

                    break;
            }

            // These options cover shipped rows by isreturn: "1-0" is 0, "1-1" is 1, "1--1" is -1,
            // and "-9" selects isreturn 9, the returning state.
            switch (ddl_returnstatus.SelectedItem.Value)
            {
                case "":
                    break;
                case "1-0":
                    sql += " and isgive=1 and isreturn="+ReturnStatus.未归还.ToInt()+"  ";
                    break;
                case "1-1":
                    sql += " and isgive=1 and isreturn=1  ";
                    break;
                case "1--1":
                    sql += " and isgive=1 and isreturn=-1  ";
                    break;
                case "-9":
                    sql += " and isgive=1 and isreturn=9  ";
                    break;                
                default:

                    break;
            }

            DateTime start, end;
            // Dates that fail TryParse are ignored rather than thrown. The start bound appends the
            // typed text, not the parsed value.
            if (txt_start.Text != "" && DateTime.TryParse(txt_start.Text, out start))
            {
                sql = sql + " and createdate>='" + txt_start.Text.Replace("'", "''") + "'";
            }
            if (txt_end.Text != "" && DateTime.TryParse(txt_end.Text, out end))
            {
                // Adding one day with a strict less-than keeps the whole end day in range.
                sql += " and createdate<'" + end.AddDays(1) + "'";
            }


            if (txt_key.Text != "")
            {
                sql = sql + $" and product+' '+specs like '%{txt_key.Text.Replace("'", "''")}%' ";

            }

            // The owner restriction is appended after all filters, so no filter combination can
            // show other users' rows.
            sql += $" and (appuid={uid}) ";

            sql += "  order by id desc  ";
         
            var ds= DBHelper.Instance.ExeDataSet(sql);
            lv_lists.DataSource= ds;
            lv_lists.DataBind();
        }
        /// <summary>
        /// Checks run in this order: cancelled process, audit3status -1, audit3status 0, then
        /// audit3status 1 split by isgive. So a row with process 2 shows 已取消 even if it was
        /// approved. Labels built from enum members display the member name.
        /// </summary>
        public string GetGiveStatus(object process, object audit3status, object isgive)
        {
            if(process.ToString()==ProcessStatus.已取消.ToInt()+"")
            {
                return $"<font color=gray>{ProcessStatus.已取消}</font>";
            }
           else  if (audit3status.ToString() == GiveStatus.审批拒绝.ToInt() + "")
            {
                return $"<font color=red>{GiveStatus.审批拒绝}</font>";
            }
            else if (audit3status.ToString() == GiveStatus.未归还.ToInt() + "")
            {
                return "<font color=orange>等待审批</font>";
            }
            else if (audit3status.ToString() == "1")
            {
                if (isgive.ToString() == GiveStatus.未归还.ToInt() + "")
                {
                    // isgive 0 is tested through GiveStatus.未归还, but the label shown is the name
                    // of GiveStatus.等待发货.
                    return $"<font color=green>{GiveStatus.等待发货}</font>";
                }
                else if (isgive.ToString() == "1")
                {
                    return "<font color=red>已发货</font>";
                }
                else if (isgive.ToString() == "2")
                {
                    return "<font color=black>--</font>";
                }
            }
            return "";
        }
        /// <summary>
        /// Cancellation wins first. Only shipped rows (isgive "1") have a return state, mapped from
        /// isreturn 0, 1, -1 and 9. Everything else shows "--".
        /// </summary>
        public string GetReturnStatus(object process, object isgive,object isreturn)
        {
            if (process.ToString() == ProcessStatus.已取消.ToInt() + "")
            {
                return $"<font color=gray>{ProcessStatus.已取消}</font>";
            }
           else if (isgive.ToString()=="1")
            {
                if(isreturn.ToString()==ReturnStatus.未归还.ToInt()+"")
                {
                    return $"<font color=orange>{ ReturnStatus.未归还}</font>";
                }
                else if (isreturn.ToString() == ReturnStatus.确认归还.ToInt() + "")
                {
                    return "<font color=green>已归还</font>";
                }
                else if (isreturn.ToString() == ReturnStatus.确认未归还.ToInt()+"")
                {
                    return "<font color=red>归还失败</font>";
                }
                else if (isreturn.ToString() == ReturnStatus.归还中.ToInt() + "")
                {
                    return "<font color=blue>归还中</font>";
                }
            }
            return "--";
        }

        /// <summary>
        /// "del" cancels a request and "return" starts a return. Both take the row id from
        /// CommandArgument and rebind afterwards.
        /// </summary>
        protected void lv_lists_ItemCommand(object sender, ListViewCommandEventArgs e)
        {
            if (e.CommandName.ToLower() == "del")
            {
                var id = e.CommandArgument.ToString();
                var r = e.Item.DataItem as System.Data.DataRowView;
                // The give state is read from the lbl_isgive label rendered in the row, not from
                // the database.
                var isgive = (e.Item.FindControl("lbl_isgive") as Label).Text;

                // Users in the PurchaseConst.OpAdmin role skip this check and can cancel shipped
                // or already cancelled rows.
                if (!UserHelper.IsInAnyRoles(PurchaseConst.OpAdmin))
                {
                    if (isgive == "1" || isgive == "2")
                    {
                        Helper.Result(this, "仓库管理员已经发货或者订单删除，无法取消，如需取消请联系管理员");
                        return;
                    }
                }

                SqlParameter[] parameters =
                                         {
                                             new SqlParameter ("@id",  id),
                                         };
                // A cancel sets process 2, which is ProcessStatus.已取消, and isgive 2. The label and
                // visibility code treat both values as final.
                var sql = " update  purchase_session_lists set process=2, isgive=2 where id=@id";
                DBHelper.Instance.ExeNonquery(sql, parameters);

                Bind();
            }
            else if (e.CommandName.ToLower() == "return")
            {
                var id = e.CommandArgument.ToString();
                SqlParameter[] parameters =
                                         {
                                             new SqlParameter ("@id",  id),
                                         };
                // The return moves isreturn to 9 (ReturnStatus.归还中) and stamps actual_return_date.
                // ItemDataBound shows ph_return only for shipped rows whose isreturn is 0.
                string sql = $" update purchase_session_lists set isreturn={ReturnStatus.归还中.ToInt()},actual_return_date=getdate() where id=@id";
                DBHelper.Instance.ExeNonquery(sql, parameters);
                Bind();
            }


        }

        /// <summary>
        /// Sets the visibility of the cancel button and the return placeholder, checking in the
        /// same order as GetGiveStatus: cancelled, pending audit, approved, rejected. An approved
        /// but unshipped row shows the cancel button and leaves ph_return's visibility as it is.
        /// </summary>
        protected void lv_lists_ItemDataBound(object sender, ListViewItemEventArgs e)
        {
            if (e.Item.ItemType == ListViewItemType.DataItem)
            {
                var r = e.Item.DataItem as System.Data.DataRowView;
                var btn = e.Item.FindControl("btn_del") as Button;
                var ph = e.Item.FindControl("ph_return") as PlaceHolder;


                var isgive = r["isgive"].ToString();
                var isreturn = r["isreturn"].ToString();
                var process = r["process"].ToString();
                var audit3status= r["audit3status"].ToString();

                if(process== ProcessStatus.已取消.ToInt() + "")
                {
                    btn.Visible = false;
                    ph.Visible = false;
                }
                else if (audit3status == GiveStatus.未归还.ToInt() + "")
                {/*还没审批*/
                    btn.Visible = true;
                    ph.Visible = false;
                }
                else if (audit3status == "1")
                {/*审批通过*/

                    switch (r["isgive"].ToString())
                    {
                        case "0":
                            btn.Visible = true;

                            break;
                        case "1":
                            btn.Visible = false;

                            // Of the return states, only isreturn 0 exposes the return action.
                            // Returned, failed and returning rows hide it.
                            if (isreturn == ReturnStatus.未归还.ToInt() + "")
                            {
                                ph.Visible = true;
                            }
                            if (isreturn == "1")
                            {
                                ph.Visible = false;
                            }
                            if(isreturn==ReturnStatus.确认未归还.ToInt()+"")
                            {
                                ph.Visible = false;
                            }
                            if (isreturn == ReturnStatus.归还中.ToInt() + "")
                            {
                                ph.Visible = false;
                            }

                            break;
                        case "2":
                            btn.Visible = false;
                            
                            break;
                        default:
                            btn.Visible = false;
                            
                            break;
                    }
                }
                else if(audit3status== GiveStatus.审批拒绝.ToInt() + "")
                {
                    btn.Visible = false;
                    ph.Visible = false;
                }
            }
        }
        /// <summary>
        /// An empty value, such as a DBNull, renders blank. A date in the year 1900 also renders
        /// blank. Any other date is formatted as yyyy-MM-dd.
        /// </summary>
        public string FormatData(object value)
        {
            
            if(value.ToString()=="")
            {
                return "";
            }
            var date= DateTime.Parse(value.ToString());

            if(date.Year==1900)
                return "";

            return date.ToString("yyyy-MM-dd");
        }

        protected void cb_showonly_CheckedChanged(object sender, EventArgs e)
        {
            this.Bind();
        }

        protected void btnsearch_Click(object sender, EventArgs e)
        {
            this.Bind();
        }

        protected void ddl_auditstatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Bind();
        }

        protected void ddl_returnstatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Bind();
        }

        
    }
}
