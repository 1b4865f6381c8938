/*
 * Maps rows of the dbo.purchase_order_details table to objects for LINQ to SQL, with eleven
 * columns held in private fields. Each column attribute names its field as Storage, so rows read
 * from the database fill the fields directly and raise no events. Code that assigns a property
 * goes through a setter that raises PropertyChanging before the write and PropertyChanged after
 * it. A DataContext tracking the object listens to these events to learn what was edited and what
 * the original values were, and SubmitChanges then writes the change as an insert or update.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.Linq.Mapping;
using System.ComponentModel;

namespace purchase.Code.LinqDb
{
    [Table(Name = "dbo.purchase_order_details")]
    public class purchase_order_detail : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// A single args object with an empty property name is shared by every instance and reused
        /// for each PropertyChanging event, so raising it allocates nothing; listeners learn that
        /// the object is about to change but not which member.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        /// <summary>
        /// Stays 0 on a new object until an insert succeeds and LINQ to SQL copies the
        /// database-generated key into this field.
        /// </summary>
        private int _id;

        private System.Nullable<int> _product_id;

        private string _product_name;

        private string _code;

        private string _spec;

        private string _piece;

        private System.Nullable<decimal> _price;

        private System.Nullable<decimal> _purchasenum;

        private System.Nullable<decimal> _totalprice;

        private string _note;

        private System.Nullable<int> _odid;

        /// <summary>
        /// Every field starts at its default: id is 0, and all nullable numbers and strings are
        /// null, which are written as NULL on insert.
        /// </summary>
        public purchase_order_detail()
        {
        }
        /// <summary>
        /// IsDbGenerated keeps id out of the INSERT, so a value assigned beforehand is not stored;
        /// AutoSync.OnInsert reads the new identity back after SubmitChanges.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_id", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int id
        {
            get
            {
                return this._id;
            }
            set
            {
                // Assigning the value already held raises neither event, so the tracker records no
                // change for it.
                if ((this._id != value))
                {
                    // Must run before the field is overwritten: a tracking DataContext copies the
                    // object's original values on this event and later compares against them to
                    // build the UPDATE.
                    this.SendPropertyChanging();
                    this._id = value;
                    this.SendPropertyChanged("id");
                }
            }
        }

        /// <summary>
        /// The property name differs from the column: queries on product_id are translated to
        /// cat3id.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_product_id", Name = "cat3id", DbType = "Int")]
        public System.Nullable<int> product_id
        {
            get
            {
                return this._product_id;
            }
            set
            {
                // On Nullable<int> the != operator is lifted: null to 5 counts as a change, null
                // to null does not.
                if ((this._product_id != value))
                {
                    this.SendPropertyChanging();
                    this._product_id = value;
                    this.SendPropertyChanged("product_id");
                }
            }
        }

        /// <summary>
        /// The column holds at most 500 characters; no length check happens here before submit.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_product_name", Name = "cat3name", DbType = "NVarChar(500)")]
        public string product_name
        {
            get
            {
                return this._product_name;
            }
            set
            {
                // String != compares contents, so assigning an equal string held in a different
                // instance changes nothing.
                if ((this._product_name != value))
                {
                    this.SendPropertyChanging();
                    this._product_name = value;
                    this.SendPropertyChanged("product_name");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_code", DbType = "NVarChar(50)")]
        public string code
        {
            get
            {
                return this._code;
            }
            set
            {
                if ((this._code != value))
                {
                    this.SendPropertyChanging();
                    this._code = value;
                    this.SendPropertyChanged("code");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_spec", DbType = "NVarChar(200)")]
        public string spec
        {
            get
            {
                return this._spec;
            }
            set
            {
                if ((this._spec != value))
                {
                    this.SendPropertyChanging();
                    this._spec = value;
                    this.SendPropertyChanged("spec");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_piece", DbType = "NVarChar(50)")]
        public string piece
        {
            get
            {
                return this._piece;
            }
            set
            {
                if ((this._piece != value))
                {
                    this.SendPropertyChanging();
                    this._piece = value;
                    this.SendPropertyChanged("piece");
                }
            }
        }

        /// <summary>
        /// price, purchasenum and totalprice map to Decimal(18,2) columns, which keep two digits
        /// after the decimal point.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_price", DbType = "Decimal(18,2)")]
        public System.Nullable<decimal> price
        {
            get
            {
                return this._price;
            }
            set
            {
                if ((this._price != value))
                {
                    this.SendPropertyChanging();
                    this._price = value;
                    this.SendPropertyChanged("price");
                }
            }
        }

        /// <summary>
        /// Stored in the column named number, not purchasenum.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_purchasenum", Name = "number", DbType = "Decimal(18,2)")]
        public System.Nullable<decimal> purchasenum
        {
            get
            {
                return this._purchasenum;
            }
            set
            {
                if ((this._purchasenum != value))
                {
                    this.SendPropertyChanging();
                    this._purchasenum = value;
                    this.SendPropertyChanged("purchasenum");
                }
            }
        }

        /// <summary>
        /// Nothing in this class derives totalprice from price and purchasenum; with price 2.50 and
        /// purchasenum 4, the row holds 10.00 only if the caller assigns 10.00 here.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_totalprice", DbType = "Decimal(18,2)")]
        public System.Nullable<decimal> totalprice
        {
            get
            {
                return this._totalprice;
            }
            set
            {
                if ((this._totalprice != value))
                {
                    this.SendPropertyChanging();
                    this._totalprice = value;
                    this.SendPropertyChanged("totalprice");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_note", DbType = "NVarChar(500)")]
        public string note
        {
            get
            {
                return this._note;
            }
            set
            {
                if ((this._note != value))
                {
                    this.SendPropertyChanging();
                    this._note = value;
                    this.SendPropertyChanged("note");
                }
            }
        }

        /// <summary>
        /// Maps to column oid; no Association attribute is declared, so any link to another table
        /// exists only through matching values in queries.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_odid", Name = "oid", DbType = "Int")]
        public System.Nullable<int> odid
        {
            get
            {
                return this._odid;
            }
            set
            {
                if ((this._odid != value))
                {
                    this.SendPropertyChanging();
                    this._odid = value;
                    this.SendPropertyChanged("odid");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Each setter calls this after its field is updated, passing its own property name, so a
        /// new args object carries that name to listeners.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

        }
    }
}
