/*
 * Maps rows of the dbo.purchase_order_lists table to objects for LINQ to SQL: an identity key, two
 * nullable dates and twenty-three text columns, each in a private field. Rows loaded by a query
 * fill those fields directly through the Storage names, without events. Assignments pass through
 * setters that skip unchanged values and otherwise raise PropertyChanging, store the value and
 * raise PropertyChanged. A tracking DataContext uses these events to find the edits and their
 * original values for SubmitChanges. No column is marked as a version column, so every column
 * takes part in the concurrency check of an update.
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
    [Table(Name = "dbo.purchase_order_lists")]
    public class purchase_order_list : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Shared by all instances; its empty property name means a PropertyChanging listener
        /// cannot tell which member is about to change.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        /// <summary>
        /// Remains 0 on a new object until SubmitChanges inserts it and the generated key is synced
        /// back.
        /// </summary>
        private int _id;

        /// <summary>
        /// Backs orderpo, which the mapping below stores in the column ordernum.
        /// </summary>
        private string _orderpo;

        /// <summary>
        /// A null here is written as NULL in the DateTime column.
        /// </summary>
        private System.Nullable<System.DateTime> _orderdate;

        private string _supplyname;

        private string _supplygroup;

        private string _supplycontact;

        private string _supplytel;

        private string _supplyfax;

        private string _supplycode;

        private string _supplyemail;

        private string _companyname;

        private string _companycontact;

        private string _companytel;

        private string _companyfax;

        private string _companyemail;

        private string _userdept;

        private string _incoterm;

        private string _address;

        private string _paycircle;

        private string _invoicetype;

        private string _taxrate;

        private string _incompany;

        private string _payment;

        private string _note;

        private System.Nullable<System.DateTime> _adddate;

        private string _opuser;

        /// <summary>
        /// Every field except id starts null, so a new object inserted as is gives a row in which
        /// only the generated key is set.
        /// </summary>
        public purchase_order_list()
        {
        }
        /// <summary>
        /// The key column: LINQ to SQL uses it to identify the row in UPDATE and DELETE statements
        /// and to look up objects already loaded by the same DataContext, while the database
        /// assigns its value on insert.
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
                // Because of this guard, a setter called with the current value is a no-op and
                // leaves the object unmodified as far as the tracker can tell.
                if ((this._id != value))
                {
                    // Raised first so the tracker can snapshot the original values before any of
                    // them changes.
                    this.SendPropertyChanging();
                    this._id = value;
                    // Carries the name id, matching the property rather than a column.
                    this.SendPropertyChanged("id");
                }
            }
        }

        /// <summary>
        /// Code uses orderpo while SQL uses ordernum; a where clause on orderpo is translated to
        /// that column.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_orderpo", Name = "ordernum", DbType = "NVarChar(50)")]
        public string orderpo
        {
            get
            {
                return this._orderpo;
            }
            set
            {
                // A change from null to an empty string counts as a change and stores an empty
                // string, not NULL.
                if ((this._orderpo != value))
                {
                    this.SendPropertyChanging();
                    this._orderpo = value;
                    this.SendPropertyChanged("orderpo");
                }
            }
        }

        /// <summary>
        /// The SQL datetime type has coarser precision than .NET DateTime, so a value saved and
        /// read back may differ in its last milliseconds.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_orderdate", DbType = "DateTime")]
        public System.Nullable<System.DateTime> orderdate
        {
            get
            {
                return this._orderdate;
            }
            set
            {
                // Nullable DateTime comparison is lifted and compares ticks only, so two values
                // with the same ticks but a different Kind count as equal and raise nothing.
                if ((this._orderdate != value))
                {
                    this.SendPropertyChanging();
                    this._orderdate = value;
                    this.SendPropertyChanged("orderdate");
                }
            }
        }

        /// <summary>
        /// Like every column here, supplyname is compared against its loaded value in the WHERE
        /// clause of an update; if another writer changed it, no row matches and SubmitChanges
        /// throws ChangeConflictException.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_supplyname", DbType = "NVarChar(500)")]
        public string supplyname
        {
            get
            {
                return this._supplyname;
            }
            set
            {
                if ((this._supplyname != value))
                {
                    this.SendPropertyChanging();
                    this._supplyname = value;
                    this.SendPropertyChanged("supplyname");
                }
            }
        }

        /// <summary>
        /// The supplier text columns differ in size: supplygroup, supplycontact, supplytel and
        /// supplycode allow 50 characters, supplyfax 100, and supplyname and supplyemail 500.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_supplygroup", DbType = "NVarChar(50)")]
        public string supplygroup
        {
            get
            {
                return this._supplygroup;
            }
            set
            {
                if ((this._supplygroup != value))
                {
                    this.SendPropertyChanging();
                    this._supplygroup = value;
                    this.SendPropertyChanged("supplygroup");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_supplycontact", DbType = "NVarChar(50)")]
        public string supplycontact
        {
            get
            {
                return this._supplycontact;
            }
            set
            {
                if ((this._supplycontact != value))
                {
                    this.SendPropertyChanging();
                    this._supplycontact = value;
                    this.SendPropertyChanged("supplycontact");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_supplytel", DbType = "NVarChar(50)")]
        public string supplytel
        {
            get
            {
                return this._supplytel;
            }
            set
            {
                if ((this._supplytel != value))
                {
                    this.SendPropertyChanging();
                    this._supplytel = value;
                    this.SendPropertyChanged("supplytel");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_supplyfax", DbType = "NVarChar(100)")]
        public string supplyfax
        {
            get
            {
                return this._supplyfax;
            }
            set
            {
                if ((this._supplyfax != value))
                {
                    this.SendPropertyChanging();
                    this._supplyfax = value;
                    this.SendPropertyChanged("supplyfax");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_supplycode", DbType = "NVarChar(50)")]
        public string supplycode
        {
            get
            {
                return this._supplycode;
            }
            set
            {
                if ((this._supplycode != value))
                {
                    this.SendPropertyChanging();
                    this._supplycode = value;
                    this.SendPropertyChanged("supplycode");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_supplyemail", DbType = "NVarChar(500)")]
        public string supplyemail
        {
            get
            {
                return this._supplyemail;
            }
            set
            {
                if ((this._supplyemail != value))
                {
                    this.SendPropertyChanging();
                    this._supplyemail = value;
                    this.SendPropertyChanged("supplyemail");
                }
            }
        }

        /// <summary>
        /// The company columns use their own sizes: companyname and companyemail allow 500
        /// characters, while companycontact, companytel and companyfax allow 50.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_companyname", DbType = "NVarChar(500)")]
        public string companyname
        {
            get
            {
                return this._companyname;
            }
            set
            {
                if ((this._companyname != value))
                {
                    this.SendPropertyChanging();
                    this._companyname = value;
                    this.SendPropertyChanged("companyname");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_companycontact", DbType = "NVarChar(50)")]
        public string companycontact
        {
            get
            {
                return this._companycontact;
            }
            set
            {
                if ((this._companycontact != value))
                {
                    this.SendPropertyChanging();
                    this._companycontact = value;
                    this.SendPropertyChanged("companycontact");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_companytel", DbType = "NVarChar(50)")]
        public string companytel
        {
            get
            {
                return this._companytel;
            }
            set
            {
                if ((this._companytel != value))
                {
                    this.SendPropertyChanging();
                    this._companytel = value;
                    this.SendPropertyChanged("companytel");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_companyfax", DbType = "NVarChar(50)")]
        public string companyfax
        {
            get
            {
                return this._companyfax;
            }
            set
            {
                if ((this._companyfax != value))
                {
                    this.SendPropertyChanging();
                    this._companyfax = value;
                    this.SendPropertyChanged("companyfax");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_companyemail", DbType = "NVarChar(500)")]
        public string companyemail
        {
            get
            {
                return this._companyemail;
            }
            set
            {
                if ((this._companyemail != value))
                {
                    this.SendPropertyChanging();
                    this._companyemail = value;
                    this.SendPropertyChanged("companyemail");
                }
            }
        }

        /// <summary>
        /// userdept and incoterm take up to 100 characters each.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_userdept", DbType = "NVarChar(100)")]
        public string userdept
        {
            get
            {
                return this._userdept;
            }
            set
            {
                if ((this._userdept != value))
                {
                    this.SendPropertyChanging();
                    this._userdept = value;
                    this.SendPropertyChanged("userdept");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_incoterm", DbType = "NVarChar(100)")]
        public string incoterm
        {
            get
            {
                return this._incoterm;
            }
            set
            {
                if ((this._incoterm != value))
                {
                    this.SendPropertyChanging();
                    this._incoterm = value;
                    this.SendPropertyChanged("incoterm");
                }
            }
        }

        /// <summary>
        /// address and incompany accept 500 characters; paycircle, invoicetype and payment accept
        /// 200.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_address", DbType = "NVarChar(500)")]
        public string address
        {
            get
            {
                return this._address;
            }
            set
            {
                if ((this._address != value))
                {
                    this.SendPropertyChanging();
                    this._address = value;
                    this.SendPropertyChanged("address");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_paycircle", DbType = "NVarChar(200)")]
        public string paycircle
        {
            get
            {
                return this._paycircle;
            }
            set
            {
                if ((this._paycircle != value))
                {
                    this.SendPropertyChanging();
                    this._paycircle = value;
                    this.SendPropertyChanged("paycircle");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_invoicetype", DbType = "NVarChar(200)")]
        public string invoicetype
        {
            get
            {
                return this._invoicetype;
            }
            set
            {
                if ((this._invoicetype != value))
                {
                    this.SendPropertyChanging();
                    this._invoicetype = value;
                    this.SendPropertyChanged("invoicetype");
                }
            }
        }

        /// <summary>
        /// taxrate is text of up to 50 characters, not a number: the database does no numeric check
        /// on it, and any arithmetic must parse it first.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_taxrate", DbType = "NVarChar(50)")]
        public string taxrate
        {
            get
            {
                return this._taxrate;
            }
            set
            {
                if ((this._taxrate != value))
                {
                    this.SendPropertyChanging();
                    this._taxrate = value;
                    this.SendPropertyChanged("taxrate");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_incompany", DbType = "NVarChar(500)")]
        public string incompany
        {
            get
            {
                return this._incompany;
            }
            set
            {
                if ((this._incompany != value))
                {
                    this.SendPropertyChanging();
                    this._incompany = value;
                    this.SendPropertyChanged("incompany");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_payment", DbType = "NVarChar(200)")]
        public string payment
        {
            get
            {
                return this._payment;
            }
            set
            {
                if ((this._payment != value))
                {
                    this.SendPropertyChanging();
                    this._payment = value;
                    this.SendPropertyChanged("payment");
                }
            }
        }

        /// <summary>
        /// This note column allows 1000 characters, twice the size of the note column on
        /// purchase_order_detail.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_note", DbType = "NVarChar(1000)")]
        public string note
        {
            get
            {
                return this._note;
            }
            set
            {
                // Assigning null clears the note, and the next submit saves it as NULL.
                if ((this._note != value))
                {
                    this.SendPropertyChanging();
                    this._note = value;
                    this.SendPropertyChanged("note");
                }
            }
        }

        /// <summary>
        /// adddate is not marked IsDbGenerated, so whatever this object holds, null included, is
        /// what an insert writes.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_adddate", DbType = "DateTime")]
        public System.Nullable<System.DateTime> adddate
        {
            get
            {
                return this._adddate;
            }
            set
            {
                if ((this._adddate != value))
                {
                    this.SendPropertyChanging();
                    this._adddate = value;
                    this.SendPropertyChanged("adddate");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_opuser", DbType = "NVarChar(50)")]
        public string opuser
        {
            get
            {
                return this._opuser;
            }
            set
            {
                // String comparison here is ordinal and case-sensitive, so changing only the
                // letter case counts as a change and is saved.
                if ((this._opuser != value))
                {
                    this.SendPropertyChanging();
                    this._opuser = value;
                    this.SendPropertyChanged("opuser");
                }
            }
        }

        /// <summary>
        /// LINQ to SQL subscribes here when it starts tracking the object; any other listener also
        /// receives every change.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Raised after each real change with the property's name, for example "orderpo" rather
        /// than the column ordernum.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging()
        {
            // Nothing happens when no handler is attached.
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Virtual, like SendPropertyChanging, so a derived class can override how notifications
        /// are raised.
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
