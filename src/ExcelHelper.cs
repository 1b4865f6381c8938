/*
 * Moves DataTables to and from Excel workbooks at server paths using NPOI. TableToExcel writes a
 * header row of column names and then one row per record, with numeric values as numbers and
 * everything else as text. ExcelToTable reads the first sheet back, takes its first row as column
 * names and stores every value as a string.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

public class ExcelHelper
{
    /// <summary>
    /// 导出为 .xlsx，首行为列名
    /// </summary>
    public static void TableToExcel(DataTable dt, string path)
    {
        IWorkbook book = new XSSFWorkbook();
        ISheet sheet = book.CreateSheet("Sheet1");
        IRow row = sheet.CreateRow(0);
        for (int c = 0; c < dt.Columns.Count; c++)
        {
            row.CreateCell(c).SetCellValue(dt.Columns[c].ColumnName);
        }
        for (int r = 0; r < dt.Rows.Count; r++)
        {
            row = sheet.CreateRow(r + 1);
            for (int c = 0; c < dt.Columns.Count; c++)
            {
                object v = dt.Rows[r][c];
                TypeCode type = Type.GetTypeCode(v.GetType());
                // TypeCode values SByte through Decimal form one contiguous range, so this test
                // catches every numeric type. DBNull becomes "", and DateTime or bool values
                // become their text.
                if (type >= TypeCode.SByte && type <= TypeCode.Decimal)
                {
                    row.CreateCell(c).SetCellValue(Convert.ToDouble(v));
                }
                else
                {
                    row.CreateCell(c).SetCellValue(v.ToString());
                }
            }
        }
        // path is a virtual path; File.Create overwrites an existing file.
        using (FileStream fs = File.Create(HttpContext.Current.Server.MapPath(path)))
        {
            book.Write(fs);
        }
    }

    /// <summary>
    /// 读取第一个工作表(.xls/.xlsx)，首行为列名，空单元格为 DBNull
    /// </summary>
    public static DataTable ExcelToTable(string path)
    {
        IWorkbook book;
        using (FileStream fs = File.OpenRead(HttpContext.Current.Server.MapPath(path)))
        {
            // WorkbookFactory chooses the .xls or .xlsx reader from the stream content.
            book = WorkbookFactory.Create(fs);
        }
        ISheet sheet = book.GetSheetAt(0);
        DataTable dt = new DataTable();
        IRow head = sheet.GetRow(sheet.FirstRowNum);
        // LastCellNum is one past the last cell index, so every header cell up to the last one
        // gets a column. Duplicate header text makes Columns.Add throw.
        for (int c = 0; c < head.LastCellNum; c++)
        {
            dt.Columns.Add((head.GetCell(c) + "").Trim());
        }
        for (int r = sheet.FirstRowNum + 1; r <= sheet.LastRowNum; r++)
        {
            // GetRow returns null for rows that were never written, and those rows are skipped.
            IRow row = sheet.GetRow(r);
            if (row == null)
            {
                continue;
            }
            DataRow dr = dt.NewRow();
            bool empty = true;
            for (int c = 0; c < dt.Columns.Count; c++)
            {
                // Appending "" turns a missing cell into "" rather than null.
                string v = row.GetCell(c) + "";
                dr[c] = v == "" ? (object)DBNull.Value : v;
                empty = empty && v == "";
            }
            // Rows whose cells are all empty are dropped, so blank rows in the sheet do not reach
            // the table.
            if (!empty)
            {
                dt.Rows.Add(dr);
            }
        }
        return dt;
    }
}
