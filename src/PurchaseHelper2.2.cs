#region 命名空间

using System;
using System.Data;
using System.Data.SqlClient;

using dn;
using dn.Data;
using System.Security.Principal;
using System.DirectoryServices;


#endregion

/// <summary>
/// PurchaseHelper 采购便利类
/// </summary>

public class PurchaseHelper2
{
   


    #region 相关方法

    /// <summary>
    /// 创建采购临时表.
    /// </summary>
    /// <returns></returns>
    public static DataTable CreateDataTable()
    {

        DataTable myDataTable = new DataTable("details");
        DataColumn myDataColumn;

        myDataColumn = new DataColumn();
        myDataColumn.DataType = Type.GetType("System.Int32");
        myDataColumn.ColumnName = "tid";
        myDataColumn.AutoIncrement = false;
        myDataColumn.Caption = "Tid";
        myDataColumn.ReadOnly = false;
        myDataColumn.Unique = true;
        // Add the Column to the DataColumnCollection.
        myDataTable.Columns.Add(myDataColumn);


        myDataColumn = new DataColumn();
        myDataColumn.DataType = Type.GetType("System.Int32");
        myDataColumn.ColumnName = "category1id";
        myDataColumn.AutoIncrement = false;
        myDataColumn.Caption = "大类ID";
        myDataColumn.ReadOnly = false;
        myDataColumn.Unique = false;
        // Add the Column to the DataColumnCollection.
        myDataTable.Columns.Add(myDataColumn);

        myDataColumn = new DataColumn();
        myDataColumn.DataType = Type.GetType("System.String");
        myDataColumn.ColumnName = "category1name";
        myDataColumn.AutoIncrement = false;
        myDataColumn.Caption = "大类名称";
        myDataColumn.ReadOnly = false;
        myDataColumn.Unique = false;
        // Add the Column to the DataColumnCollection.
        myDataTable.Columns.Add(myDataColumn);

        myDataColumn = new DataColumn();
        myDataColumn.DataType = Type.GetType("System.Int32");
        myDataColumn.ColumnName = "category2id";
        myDataColumn.AutoIncrement = false;
        myDataColumn.Caption = "中类ID";
        myDataColumn.ReadOnly = false;
        myDataColumn.Unique = false;
        // Add the Column to the DataColumnCollection.
        myDataTable.Columns.Add(myDataColumn);

        myDataColumn = new DataColumn();
        myDataColumn.DataType = Type.GetType("System.String");
        myDataColumn.ColumnName = "category2name";
        myDataColumn.AutoIncrement = false;
        myDataColumn.Caption = "中类名称";
        myDataColumn.ReadOnly = false;
        myDataColumn.Unique = false;
        // Add the Column to the DataColumnCollection.
        myDataTable.Columns.Add(myDataColumn);

        myDataColumn = new DataColumn();
        myDataColumn.DataType = Type.GetType("System.Int32");
        myDataColumn.ColumnName = "category3id";
        myDataColumn.AutoIncrement = false;
        myDataColumn.Caption = "产品ID";
        myDataColumn.ReadOnly = false;
        myDataColumn.Unique = false;
        // Add the Column to the DataColumnCollection.
        myDataTable.Columns.Add(myDataColumn);

        myDataColumn = new DataColumn();
        myDataColumn.DataType = Type.GetType("System.String");
        myDataColumn.ColumnName = "category3name";
        myDataColumn.AutoIncrement = false;
        myDataColumn.Caption = "产品名称";
        myDataColumn.ReadOnly = false;
        myDataColumn.Unique = false;
        // Add the Column to the DataColumnCollection.
        myDataTable.Columns.Add(myDataColumn);

        myDataColumn = new DataColumn();
        myDataColumn.DataType = Type.GetType("System.Int32");
        myDataColumn.ColumnName = "number";
        myDataColumn.AutoIncrement = false;
        myDataColumn.Caption = "数量";
        myDataColumn.ReadOnly = false;
        myDataColumn.Unique = false;
        // Add the Column to the DataColumnCollection.
        myDataTable.Columns.Add(myDataColumn);

        myDataColumn = new DataColumn();
        myDataColumn.DataType = Type.GetType("System.String");
        myDataColumn.ColumnName = "spec";
        myDataColumn.AutoIncrement = false;
        myDataColumn.Caption = "规格";
        myDataColumn.ReadOnly = false;
        myDataColumn.Unique = false;
        // Add the Column to the DataColumnCollection.
        myDataTable.Columns.Add(myDataColumn);


        myDataColumn = new DataColumn();
        myDataColumn.DataType = Type.GetType("System.String");
        myDataColumn.ColumnName = "piece";
        myDataColumn.AutoIncrement = false;
        myDataColumn.Caption = "单位";
        myDataColumn.ReadOnly = false;
        myDataColumn.Unique = false;
        // Add the Column to the DataColumnCollection.
        myDataTable.Columns.Add(myDataColumn);

        myDataColumn = new DataColumn();
        myDataColumn.DataType = Type.GetType("System.String");
        myDataColumn.ColumnName = "code";
        myDataColumn.AutoIncrement = false;
        myDataColumn.Caption = "编码";
        myDataColumn.ReadOnly = false;
        myDataColumn.Unique = false;
        // Add the Column to the DataColumnCollection.
        myDataTable.Columns.Add(myDataColumn);


        myDataColumn = new DataColumn();
        myDataColumn.DataType = Type.GetType("System.String");
        myDataColumn.ColumnName = "price";
        myDataColumn.AutoIncrement = false;
        myDataColumn.Caption = "单价";
        myDataColumn.ReadOnly = false;
        myDataColumn.Unique = false;
        // Add the Column to the DataColumnCollection.
        myDataTable.Columns.Add(myDataColumn);

        myDataColumn = new DataColumn();
        myDataColumn.DataType = Type.GetType("System.String");
        myDataColumn.ColumnName = "currency";
        myDataColumn.AutoIncrement = false;
        myDataColumn.Caption = "货币";
        myDataColumn.ReadOnly = false;
        myDataColumn.Unique = false;
        // Add the Column to the DataColumnCollection.
        myDataTable.Columns.Add(myDataColumn);

        myDataColumn = new DataColumn();
        myDataColumn.DataType = Type.GetType("System.String");
        myDataColumn.ColumnName = "useitdept";
        myDataColumn.AutoIncrement = false;
        myDataColumn.Caption = "使用部门";
        myDataColumn.ReadOnly = false;
        myDataColumn.Unique = false;
        // Add the Column to the DataColumnCollection.
        myDataTable.Columns.Add(myDataColumn);

        myDataColumn = new DataColumn();
        myDataColumn.DataType = Type.GetType("System.String");
        myDataColumn.ColumnName = "supplyprocode";
        myDataColumn.AutoIncrement = false;
        myDataColumn.Caption = "供应商料号";
        myDataColumn.ReadOnly = false;
        myDataColumn.Unique = false;
        // Add the Column to the DataColumnCollection.
        myDataTable.Columns.Add(myDataColumn);

        myDataColumn = new DataColumn();
        myDataColumn.DataType = Type.GetType("System.String");
        myDataColumn.ColumnName = "requiredate";
        myDataColumn.AutoIncrement = false;
        myDataColumn.Caption = "需求日期";
        myDataColumn.ReadOnly = false;
        myDataColumn.Unique = false;
        // Add the Column to the DataColumnCollection.
        myDataTable.Columns.Add(myDataColumn);

        myDataColumn = new DataColumn();
        myDataColumn.DataType = Type.GetType("System.String");
        myDataColumn.ColumnName = "totalprice";
        myDataColumn.AutoIncrement = false;
        myDataColumn.Caption = "总价";
        myDataColumn.ReadOnly = false;
        myDataColumn.Unique = false;
        // Add the Column to the DataColumnCollection.
        myDataTable.Columns.Add(myDataColumn);

        myDataColumn = new DataColumn();
        myDataColumn.DataType = Type.GetType("System.String");
        myDataColumn.ColumnName = "intro";
        myDataColumn.AutoIncrement = false;
        myDataColumn.Caption = "申请说明";
        myDataColumn.ReadOnly = false;
        myDataColumn.Unique = false;
        // Add the Column to the DataColumnCollection.
        myDataTable.Columns.Add(myDataColumn);

        myDataColumn = new DataColumn();
        myDataColumn.DataType = Type.GetType("System.Int32");
        myDataColumn.ColumnName = "appuid";
        myDataColumn.AutoIncrement = false;
        myDataColumn.Caption = "用户ID";
        myDataColumn.ReadOnly = false;
        myDataColumn.Unique = false;
        // Add the Column to the DataColumnCollection.
        myDataTable.Columns.Add(myDataColumn);

        myDataColumn = new DataColumn();
        myDataColumn.DataType = Type.GetType("System.String");
        myDataColumn.ColumnName = "appuname";
        myDataColumn.AutoIncrement = false;
        myDataColumn.Caption = "用户名称";
        myDataColumn.ReadOnly = false;
        myDataColumn.Unique = false;
        // Add the Column to the DataColumnCollection.
        myDataTable.Columns.Add(myDataColumn);

        myDataColumn = new DataColumn();
        myDataColumn.DataType = Type.GetType("System.String");
        myDataColumn.ColumnName = "sessiontypeid";
        myDataColumn.AutoIncrement = false;
        myDataColumn.Caption = "用品ID";
        myDataColumn.ReadOnly = false;
        myDataColumn.Unique = false;
        // Add the Column to the DataColumnCollection.
        myDataTable.Columns.Add(myDataColumn);

        myDataColumn = new DataColumn();
        myDataColumn.DataType = Type.GetType("System.String");
        myDataColumn.ColumnName = "sessiontype";
        myDataColumn.AutoIncrement = false;
        myDataColumn.Caption = "类别属性";
        myDataColumn.ReadOnly = false;
        myDataColumn.Unique = false;
        // Add the Column to the DataColumnCollection.
        myDataTable.Columns.Add(myDataColumn);

        myDataColumn = new DataColumn();
        myDataColumn.DataType = Type.GetType("System.Int32");
        myDataColumn.ColumnName = "uid";
        myDataColumn.AutoIncrement = false;
        myDataColumn.Caption = "使用UID";
        myDataColumn.ReadOnly = false;
        myDataColumn.Unique = false;
        // Add the Column to the DataColumnCollection.
        myDataTable.Columns.Add(myDataColumn);

        // Make the ID column the primary key column.
        DataColumn[] PrimaryKeyColumns = new DataColumn[1];
        PrimaryKeyColumns[0] = myDataTable.Columns["tid"];
        myDataTable.PrimaryKey = PrimaryKeyColumns;

        return myDataTable;
    }

    #endregion
}
