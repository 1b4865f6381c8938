/*
 * Builds the empty in-memory table, named details, that holds purchase request lines.
 * CreateDataTable adds each column in its own block with a fresh DataColumn; all columns are
 * writable and none auto-increments, so the caller must supply every value, tid included. Integer
 * columns reject values that cannot convert to Int32 when a row is filled. Prices, dates and
 * totals are stored as plain strings and get no type checking. tid is the only unique column and
 * becomes the primary key, so rows can be located with Rows.Find by tid.
 */
using System;
using System.Data;

 
  public class PurchaseHelper2
  {


      /// <summary>
      /// Returns a new table on each call, so callers never share rows or schema objects.
      /// </summary>
      public static DataTable CreateDataTable()
      {
          DataTable _dt = new DataTable("details");
          {
              // tid identifies a line. Unique plus the primary key set at the end means that
              // adding a second row with the same tid throws ConstraintException.
              DataColumn _col = new DataColumn();
              _col.DataType = Type.GetType("System.Int32");
              _col.ColumnName = "tid";
              _col.AutoIncrement = false;
              _col.Caption = "Tid";
              _col.ReadOnly = false;
              _col.Unique = true;
              _dt.Columns.Add(_col);
          } // col
          {
              // Major category id, the top level of the three-level category path stored on each
              // line.
              DataColumn _col = new DataColumn();
              _col.DataType = Type.GetType("System.Int32");
              _col.ColumnName = "category1id";
              _col.AutoIncrement = false;
              _col.Caption = "大类ID";
              _col.ReadOnly = false;
              _col.Unique = false;
              _dt.Columns.Add(_col);
          } // col
          {
              // Major category name, stored as text next to its id.
              DataColumn _col = new DataColumn();
              _col.DataType = Type.GetType("System.String");
              _col.ColumnName = "category1name";
              _col.AutoIncrement = false;
              _col.Caption = "大类名称";
              _col.ReadOnly = false;
              _col.Unique = false;
              _dt.Columns.Add(_col);
          } // col
          {
              // Middle category id, the second level below the major category.
              DataColumn _col = new DataColumn();
              _col.DataType = Type.GetType("System.Int32");
              _col.ColumnName = "category2id";
              _col.AutoIncrement = false;
              _col.Caption = "中类ID";
              _col.ReadOnly = false;
              _col.Unique = false;
              _dt.Columns.Add(_col);
          } // col
          {
              // Middle category name, stored as text.
              DataColumn _col = new DataColumn();
              _col.DataType = Type.GetType("System.String");
              _col.ColumnName = "category2name";
              _col.AutoIncrement = false;
              _col.Caption = "中类名称";
              _col.ReadOnly = false;
              _col.Unique = false;
              _dt.Columns.Add(_col);
          } // col
          {
              // Product id; the caption labels this third level as the product itself, not another
              // category.
              DataColumn _col = new DataColumn();
              _col.DataType = Type.GetType("System.Int32");
              _col.ColumnName = "category3id";
              _col.AutoIncrement = false;
              _col.Caption = "产品ID";
              _col.ReadOnly = false;
              _col.Unique = false;
              _dt.Columns.Add(_col);
          } // col
          {
              // Product name, stored as text.
              DataColumn _col = new DataColumn();
              _col.DataType = Type.GetType("System.String");
              _col.ColumnName = "category3name";
              _col.AutoIncrement = false;
              _col.Caption = "产品名称";
              _col.ReadOnly = false;
              _col.Unique = false;
              _dt.Columns.Add(_col);
          } // col
          {
              // Quantity as a whole number, so a fractional amount cannot be stored in this
              // column.
              DataColumn _col = new DataColumn();
              _col.DataType = Type.GetType("System.Int32");
              _col.ColumnName = "number";
              _col.AutoIncrement = false;
              _col.Caption = "数量";
              _col.ReadOnly = false;
              _col.Unique = false;
              _dt.Columns.Add(_col);
          } // col
          {
              // Specification text of the item.
              DataColumn _col = new DataColumn();
              _col.DataType = Type.GetType("System.String");
              _col.ColumnName = "spec";
              _col.AutoIncrement = false;
              _col.Caption = "规格";
              _col.ReadOnly = false;
              _col.Unique = false;
              _dt.Columns.Add(_col);
          } // col
          {
              // Unit of measure, as free text.
              DataColumn _col = new DataColumn();
              _col.DataType = Type.GetType("System.String");
              _col.ColumnName = "piece";
              _col.AutoIncrement = false;
              _col.Caption = "单位";
              _col.ReadOnly = false;
              _col.Unique = false;
              _dt.Columns.Add(_col);
          } // col
          {
              // Item code, as text.
              DataColumn _col = new DataColumn();
              _col.DataType = Type.GetType("System.String");
              _col.ColumnName = "code";
              _col.AutoIncrement = false;
              _col.Caption = "编码";
              _col.ReadOnly = false;
              _col.Unique = false;
              _dt.Columns.Add(_col);
          } // col
          {
              // Unit price held as a string, so no numeric format is enforced by the table.
              DataColumn _col = new DataColumn();
              _col.DataType = Type.GetType("System.String");
              _col.ColumnName = "price";
              _col.AutoIncrement = false;
              _col.Caption = "单价";
              _col.ReadOnly = false;
              _col.Unique = false;
              _dt.Columns.Add(_col);
          } // col

          {
              // Currency name, as text.
              DataColumn _col = new DataColumn();
              _col.DataType = Type.GetType("System.String");
              _col.ColumnName = "currency";
              _col.AutoIncrement = false;
              _col.Caption = "货币";
              _col.ReadOnly = false;
              _col.Unique = false;
              _dt.Columns.Add(_col);
          } // col
          {
              // Department that will use the item.
              DataColumn _col = new DataColumn();
              _col.DataType = Type.GetType("System.String");
              _col.ColumnName = "useitdept";
              _col.AutoIncrement = false;
              _col.Caption = "使用部门";
              _col.ReadOnly = false;
              _col.Unique = false;
              _dt.Columns.Add(_col);
          } // col
          {
              // The supplier's own part number for the item.
              DataColumn _col = new DataColumn();
              _col.DataType = Type.GetType("System.String");
              _col.ColumnName = "supplyprocode";
              _col.AutoIncrement = false;
              _col.Caption = "供应商料号";
              _col.ReadOnly = false;
              _col.Unique = false;
              _dt.Columns.Add(_col);
          } // col
          {
              // Required date kept as a string, so its format is whatever the caller writes.
              DataColumn _col = new DataColumn();
              _col.DataType = Type.GetType("System.String");
              _col.ColumnName = "requiredate";
              _col.AutoIncrement = false;
              _col.Caption = "需求日期";
              _col.ReadOnly = false;
              _col.Unique = false;
              _dt.Columns.Add(_col);
          } // col
          {
              // Total price, also a string; nothing in the table derives it from number and price.
              DataColumn _col = new DataColumn();
              _col.DataType = Type.GetType("System.String");
              _col.ColumnName = "totalprice";
              _col.AutoIncrement = false;
              _col.Caption = "总价";
              _col.ReadOnly = false;
              _col.Unique = false;
              _dt.Columns.Add(_col);
          } // col
          {
              // Free-text explanation given with the request.
              DataColumn _col = new DataColumn();
              _col.DataType = Type.GetType("System.String");
              _col.ColumnName = "intro";
              _col.AutoIncrement = false;
              _col.Caption = "申请说明";
              _col.ReadOnly = false;
              _col.Unique = false;
              _dt.Columns.Add(_col);
          } // col
          {
              // Id of the applying user, as Int32.
              DataColumn _col = new DataColumn();
              _col.DataType = Type.GetType("System.Int32");
              _col.ColumnName = "appuid";
              _col.AutoIncrement = false;
              _col.Caption = "用户ID";
              _col.ReadOnly = false;
              _col.Unique = false;
              _dt.Columns.Add(_col);
          } // col
          {
              // Name of the applying user.
              DataColumn _col = new DataColumn();
              _col.DataType = Type.GetType("System.String");
              _col.ColumnName = "appuname";
              _col.AutoIncrement = false;
              _col.Caption = "用户名称";
              _col.ReadOnly = false;
              _col.Unique = false;
              _dt.Columns.Add(_col);
          } // col
          {
              // Item-type id stored as a string even though it is an id, so it is not checked as a
              // number.
              DataColumn _col = new DataColumn();
              _col.DataType = Type.GetType("System.String");
              _col.ColumnName = "sessiontypeid";
              _col.AutoIncrement = false;
              _col.Caption = "用品ID";
              _col.ReadOnly = false;
              _col.Unique = false;
              _dt.Columns.Add(_col);
          } // col
          {
              // Category attribute text of the item.
              DataColumn _col = new DataColumn();
              _col.DataType = Type.GetType("System.String");
              _col.ColumnName = "sessiontype";
              _col.AutoIncrement = false;
              _col.Caption = "类别属性";
              _col.ReadOnly = false;
              _col.Unique = false;
              _dt.Columns.Add(_col);
          } // col
          {
              // Id of the user who will use the item, kept apart from appuid.
              DataColumn _col = new DataColumn();
              _col.DataType = Type.GetType("System.Int32");
              _col.ColumnName = "uid";
              _col.AutoIncrement = false;
              _col.Caption = "使用UID";
              _col.ReadOnly = false;
              _col.Unique = false;
              _dt.Columns.Add(_col);
          } 

          // The primary key is set after all columns exist and ties both Rows.Find and the
          // uniqueness rule to tid.
          _dt.PrimaryKey = new DataColumn[] { _dt.Columns["tid"] };

          return _dt;
      }
    
  }
