/*
 * Installs the application from a form holding server, database, login and password. The click
 * handler checks the inputs, the lock file and write access, then works through master to drop and
 * recreate the named database. It runs app_data/purchase.sql against that database batch by batch
 * and rewrites web.config with the connection string and application path. It then writes lock.txt
 * and redirects one level up. Each failed check returns early with a message, and lock.txt is
 * written only after the script succeeds.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.IO;
using System.Xml;
using System.Text;






namespace Helpdesk.Install
{
    public partial class _Default : System.Web.UI.Page
    {
        

        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            string appName = Request.ApplicationPath;
            // A path such as "/helpdesk" becomes "/helpdesk/", while the root "/" is left
            // unchanged.
            if (!appName.EndsWith("/"))
            {
                appName += "/";
            }

            //安装文件
            string install_file = "purchase.sql";
            //设置连接
            string connectionString = " server=" + svr.Text + "; database=" + db.Text + "; uid=" + uid.Text + "; pwd=" + pwd.Text + ";";
            // Dropping and creating the target database needs a connection that does not depend on
            // that database existing.
            string connectionStringMaster = " server=" + svr.Text + "; database=master; uid=" + uid.Text + "; pwd=" + pwd.Text + ";";
            if (svr.Text != "" && uid.Text != "" && pwd.Text != "")
            {
            }
            else
            {
                Helper.Result(this, "参数无法为空");
                return;
            }

            // lock.txt is created only at the end of a successful run, so its presence blocks a
            // repeat install until it is removed.
            if (File.Exists(Server.MapPath("lock.txt")))
            {
                Helper.Result(this, "请先删除install下的lock.txt文件");
                return;
            }

            try
            {
                // This probe file is written so the page stops before touching the database if
                // lock.txt and web.config could not be written later.
                System.IO.File.WriteAllText(Server.MapPath("test_right.txt"), "test");
            }
            catch
            {
                Helper.Result(this, "系统无权写入文件夹权限，请给予文件夹读写权限。");
                return;
            }

            if (!CheckDb(connectionStringMaster))
            {
                Helper.Result(this, "系统无法连接数据库");
                return;
            }

            // Errors from dropping and creating are ignored, so a database that does not exist yet
            // does not stop the run. Any real failure shows up when the target connection opens.
            try
            {
                DeleteDatabase(connectionStringMaster, db.Text);
            }
            catch { }

            try
            {
                CreateDatabase(connectionStringMaster, db.Text);

            }
            catch { }


            SqlConnection myConnection = null;

            try
            {
                //StreamReader
                using (StreamReader sr = new StreamReader(Server.MapPath("~/app_data/" + install_file)))
                {
                    Response.Write("Connecting to SQL Server database...<BR>");
                    myConnection = new SqlConnection(connectionString);
                    myConnection.Open();
                    // Each outer pass sends one batch. The inner loop collects lines until one
                    // that, trimmed and uppercased, equals GO; for example "  go " ends a batch
                    // and is not sent itself.
                    while (!sr.EndOfStream)
                    {
                        StringBuilder cmdSql = new StringBuilder();
                        SqlCommand myCommand = myConnection.CreateCommand();
                        while (!sr.EndOfStream)
                        {
                            string cmdRow = sr.ReadLine();
                            if(cmdRow!=null && cmdRow.ToUpper().Trim().Equals("GO"))
                            {
                                break;
                            }
                            else
                            {
                                cmdSql.AppendLine(cmdRow);
                            }
                        }
                        myCommand.CommandText = cmdSql.ToString();
                        // Each batch may run for up to 3000 seconds.
                        myCommand.CommandTimeout = 3000;
                        myCommand.ExecuteNonQuery();

                    }
                }
                Response.Write("T-SQL file executed successfully");
            }
            catch (System.Exception exc)
            {
                // Any batch failure prints the exception and returns before web.config and
                // lock.txt are touched, so the install can be run again.
                Response.Write(string.Format("An error occured: {0}", exc.ToString()));
                return;
            }
            finally
            {
                if (myConnection != null)
                {
                    try
                    {
                        myConnection.Close();
                        myConnection.Dispose();
                    }
                    catch (System.Exception exc2)
                    {
                        Response.Write(string.Format("Could not close the connection.  Error was {0}", exc2.ToString()));
                    }
                }
            }


            // This runs only after every batch has executed, pointing the application at the new
            // database.
            WriteWebConfig(Server.MapPath("~/web.config"), connectionString, appName);

            File.WriteAllText(Server.MapPath("lock.txt"), "1");

            Response.Redirect("../");
        }

        /// <summary>
        /// Sets the connectionString of the first add element named "connectionstring", matched
        /// case-insensitively. It sets the value of the first appSettings add element keyed
        /// "apppath". It returns true if either was found. Any exception, such as a missing section
        /// or attribute, returns false before Save, leaving the file unchanged.
        /// </summary>
        public static bool WriteWebConfig(string FileName, String conn, String appname)
        {
            try
            {
                bool isSuccess = false;
                XmlDocument doc = new XmlDocument();
                doc.Load(FileName);

                //修改数据库连接
                XmlNode xn = doc["configuration"]["connectionStrings"];
                foreach (XmlNode xn2 in xn.ChildNodes)
                {
                    // Comments and other non-add children are skipped by the name check.
                    if (xn2.Name == "add")
                    {
                        if (xn2.Attributes["name"].Value.ToLower() == "connectionstring")
                        {
                            xn2.Attributes["connectionString"].Value = conn;
                            isSuccess = true;
                            break;

                        }
                    }
                }

                //修改应用程序路径
                xn = doc["configuration"]["appSettings"];
                foreach (XmlNode xn2 in xn.ChildNodes)
                {
                    if (xn2.Name == "add")
                    {
                        if (xn2.Attributes["key"].Value.ToLower() == "apppath")
                        {
                            xn2.Attributes["value"].Value = appname;
                            isSuccess = true;
                            break;

                        }
                    }
                }


                doc.Save(FileName);
                return isSuccess;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true only if a connection opens.
        /// </summary>
        public static bool CheckDb(String conn)
        {
            try
            {
                SqlConnection sqlConnection = new SqlConnection(conn);
                sqlConnection.Open();
                sqlConnection.Close();
                return true;

            }
            catch (System.Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// Clears the msdb backup history, switches the database to single-user with immediate
        /// rollback so other open connections cannot block the drop, and then drops it. The name
        /// has ' doubled for the string literal and ] doubled inside brackets, so a]b becomes
        /// [a]]b]. All errors are swallowed.
        /// </summary>
        public static void DeleteDatabase(string conn, string dbname)
        {
            string cmdsql = string.Format("EXEC msdb.dbo.sp_delete_database_backuphistory @database_name = '{0}'; ALTER DATABASE [{1}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE; DROP DATABASE [{1}]", (dbname ?? "").Replace("'", "''"), (dbname ?? "").Replace("]", "]]"));
            try
            {
                SqlConnection sqlConnection = new SqlConnection(conn);
                SqlCommand myCommand = new SqlCommand(cmdsql);
                myCommand.Connection = sqlConnection;
                sqlConnection.Open();
                myCommand.ExecuteNonQuery();
                sqlConnection.Close();
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Uses the same bracket quoting as DeleteDatabase and returns false on any error.
        /// </summary>
        public static Boolean CreateDatabase(String conn, String dbname)
        {
            string cmdsql = string.Format("CREATE DATABASE [{0}] ", (dbname ?? "").Replace("]", "]]"));
            try
            {
                SqlConnection sqlConnection = new SqlConnection(conn);
                SqlCommand myCommand = new SqlCommand(cmdsql);
                myCommand.Connection = sqlConnection;
                sqlConnection.Open();
                myCommand.ExecuteNonQuery();
                sqlConnection.Close();
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
    }
}
