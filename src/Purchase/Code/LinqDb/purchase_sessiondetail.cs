/*
 * Maps rows of dbo.purchase_sessiondetails to a LINQ to SQL entity, with one property per column.
 */
using System;
using System.Data.Linq.Mapping;

namespace purchase.Code.LinqDb
{
    /// <summary>
    /// 申请单明细 dbo.purchase_sessiondetails
    /// </summary>
    [Table(Name = "dbo.purchase_sessiondetails")]
    public class purchase_sessiondetail
    {
        /// <summary>
        /// IsDbGenerated leaves id out of inserts and reads the generated key back after
        /// SubmitChanges.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int id { get; set; }
        /// <summary>
        /// A Column attribute without a Name maps to the database column of the same name. The
        /// nullable types let NULL values load without error.
        /// </summary>
        [Column] public int? sid { get; set; }
        [Column] public int? category1id { get; set; }
        [Column] public string category1name { get; set; }
        [Column] public int? category2id { get; set; }
        [Column] public string category2name { get; set; }
        [Column] public int? category3id { get; set; }
        [Column] public string category3name { get; set; }
        [Column] public int? product_id { get; set; }
        [Column] public string product_name { get; set; }
        [Column] public int? number { get; set; }
        [Column] public decimal? price { get; set; }
        [Column] public string spec { get; set; }
        [Column] public string piece { get; set; }
        [Column] public string code { get; set; }
        [Column] public string intro { get; set; }
        [Column] public int? appuid { get; set; }
        [Column] public string appuname { get; set; }
        [Column] public int? uid { get; set; }
        [Column] public string currency { get; set; }
        /// <summary>
        /// requiredate is mapped as a string, so no date conversion happens when it is loaded or
        /// saved.
        /// </summary>
        [Column] public string requiredate { get; set; }
        [Column] public string supplyprocode { get; set; }
        [Column] public string useitdept { get; set; }
        [Column] public DateTime? createdate { get; set; }
        [Column] public int? isgenorder { get; set; }
        [Column] public int? isfh { get; set; }
        [Column] public int? isdel { get; set; }
        [Column] public int? admauditstatus { get; set; }
        [Column] public string zccode { get; set; }
        [Column] public string filename { get; set; }
    }
}
