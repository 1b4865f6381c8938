/*
 * Upserts directory users into users_users. The import button reads app_data/ad.xml line by line,
 * splits each non-empty line on semicolons and uses the second field as a search term for
 * ADHelper.SearchAdUsers. For each term it opens one connection and runs a single reused command
 * once per user found, inserting unknown usernames and updating known ones. The result message is
 * shown only after every line has been processed.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.DirectoryServices;
namespace helpdesk.Admin
{
    public partial class UserImportsFromAD : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btn_imports_Click(object sender, EventArgs e)
        {

            string[] lines = File.ReadAllLines(System.Web.HttpContext.Current.Server.MapPath("~/app_data/ad.xml"));

            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                // Blank lines are skipped, and so is a line whose second field is empty or only
                // spaces.
                if (line != "")
                {
                    string[] bodyparts = line.Split(';');
                    if (bodyparts[1].Trim().ToLower() != "")
                    {
                        // The first search argument is always an empty string; only the second
                        // field of the line varies.
                        List<ADUserInfo> userlist = ADHelper.SearchAdUsers("", bodyparts[1].Trim());

                        // A new connection is opened for each line of the file and closed after
                        // that line's users are written.
                        SqlConnection conn = new System.Data.SqlClient.SqlConnection(Helper.GetCon());
                        SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
                        cmd.Connection = conn;
                        cmd.CommandTimeout = 900;
                        conn.Open();
                        foreach (ADUserInfo user in userlist)
                        {

                            // Existence is tested by username alone, so username is the key. The
                            // update branch leaves mobile as it was, and only the insert writes
                            // it.
                            cmd.CommandText = @"
                             if(not exists( select * from users_users where username=@username ))
                             begin  
                                INSERT INTO users_users(username,city,office,tel,fax,email,title,department,company,displayname,mobile)
                                values(@username,@city,@office,@tel,@fax,@email,@title,@department,@company,@displayname,@mobile) 
                             end

                             else
                             begin
                               update users_users set city=@city,office=@office,tel=@tel,fax=@fax,email=@email,title=@title,department=@department,company=@company,displayname=@displayname where username=@username
                             end

                            ";


                            cmd.Parameters.AddWithValue("@username", user.Username);
                            cmd.Parameters.AddWithValue("@city", user.City);
                            cmd.Parameters.AddWithValue("@office", user.Office);
                            cmd.Parameters.AddWithValue("@tel", user.Tel);
                            cmd.Parameters.AddWithValue("@fax", user.Fax);
                            cmd.Parameters.AddWithValue("@email", user.Email);
                            cmd.Parameters.AddWithValue("@title", user.Title);
                            cmd.Parameters.AddWithValue("@department", user.Department);
                            cmd.Parameters.AddWithValue("@company", user.Company);
                            cmd.Parameters.AddWithValue("@displayname", user.DisplayName);
                            cmd.Parameters.AddWithValue("@mobile", user.Mobile);


                            cmd.ExecuteNonQuery();
                            // The command object is reused across users, so clearing here keeps
                            // this user's eleven parameters from piling up with the next user's.
                            cmd.Parameters.Clear();

                        }

                        conn.Close();
                    }
                }



            }


            Helper.Result(this, "操作成功，重新打开‘用户管理’链接可以看到效果");
        }


    }
}
