/*
 * Stores one posted base64 image in car_docs and writes back the new record id. Page_Load takes
 * the part after the comma of a data URL, shortens the two guid values, defaults backid to 0 and
 * passes them to processImg. processImg decodes the bytes, inserts them with size and owner
 * details, and returns SCOPE_IDENTITY as text.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace helpdesk.m.ajax
{
    public partial class save : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string base64 = Request["base64"] ?? "";
            string sessionguid = Request["sessionguid"];
            string guid = Request["guid"];
            
              
            // A value longer than 66 characters is cut to its first 65, while one of exactly 66 is
            // kept whole.
            if (sessionguid.Length > 66)
            {
                sessionguid = sessionguid.Substring(0, 65);
            }
            if (guid.Length > 66)
            {
                guid = guid.Substring(0, 65);
            }

            string backid=Request["backid"];
            if(string.IsNullOrEmpty(backid))
            {
                backid="0";
            }

            // Only input containing a comma is processed; otherwise an empty response is written.
            if (base64.Contains(","))
            {
                //取后面部分
                base64 = base64.Split(',')[1];
                // A backid that is not a whole number makes int.Parse throw.
                string imgUrl = processImg(base64,sessionguid,guid,int.Parse(backid));
                Response.Write(imgUrl);
            }
            else Response.Write("");
        }

        public string processImg(string imgdata, string sessionguid, string guid,int backid=0)
        {
            //产生的字符串转为图片
            byte[] bytes = Convert.FromBase64String(imgdata);
           string  ext=".png";

            int userid= UserHelper.GetUserId;
             string username = UserHelper.GetUserName;

             // Anonymous callers get an empty string and nothing is stored, though the base64 has
             // already been decoded.
             if (userid <= 0) { return ""; }

             string filename = "附件.png";
             int length = bytes.Length;

             // Size in KB with at most one decimal: 2560 bytes gives "2.5" and 1024 gives "1". 51
             // bytes rounds to an empty string, which the parse below turns into "1".
             string size = (length / 1024.0).ToString("#.#");
             string contentType = "image/png";


            SqlConnection conn = new System.Data.SqlClient.SqlConnection(Helper.GetCon());
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            cmd.CommandText = " insert into car_docs(username,docs,filename,ext,length,contentType,size,isdelete,uid,click,guid,tag,sessionguid,backid) values (@username,@docs,@filename,@ext,@length,@contenttype,@size,0,@uid,0,@guid,'',@sessionguid,@backid);  select SCOPE_IDENTITY() ";

            // The image bytes are sent as an explicitly typed VarBinary parameter.
            SqlParameter p1 = new SqlParameter("@docs", SqlDbType.VarBinary);
            p1.Value = bytes;
            cmd.Parameters.Add(p1);

            cmd.Parameters.AddWithValue("@username", username);

            cmd.Parameters.AddWithValue("@filename", filename);
            cmd.Parameters.AddWithValue("@ext", ext);
            cmd.Parameters.AddWithValue("@length", length);
            cmd.Parameters.AddWithValue("@contentType", contentType);
            try
            {
                float mysize = float.Parse(size);
            }
            catch
            {
                size="1";
            }
            cmd.Parameters.AddWithValue("@size", size);
            cmd.Parameters.AddWithValue("@uid", userid);
            cmd.Parameters.AddWithValue("@guid", guid);

            cmd.Parameters.AddWithValue("@backid", backid);

            cmd.Parameters.AddWithValue("@sessionguid", sessionguid);

           


            object docsid = null;
            try
            {
                conn.Open();
                // ExecuteScalar returns the id selected by SCOPE_IDENTITY, and the finally closes
                // the connection even when the insert throws.
                docsid = cmd.ExecuteScalar();
            }
            finally
            {
                conn.Close();
            }

            // A null result becomes an empty string.
            return docsid + "";

        }

    }
}
