/*
 * Maps rows of dbo.purchase_session_lists to objects for LINQ to SQL: an identity key, one
 * nullable date, three nullable integers and ten text columns, each in a private field. Two of the
 * text columns use the SQL Text type and are left out of update conflict checks; all other columns
 * are compared with their loaded values when an update is written. Loaded rows fill the fields
 * directly. Setters that see a new value raise PropertyChanging and PropertyChanged around the
 * write so a tracking DataContext can record the edit.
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
    [Table(Name = "dbo.purchase_session_lists")]
    public class purchase_session_list : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Reused by every instance for PropertyChanging; its property name is empty.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        /// <summary>
        /// 0 until an insert brings back the database-generated key.
        /// </summary>
        private int _id;

        private System.Nullable<System.DateTime> _createdate;

        private System.Nullable<int> _appuid;

        private string _appusername;

        private string _appdept;

        private string _apptel;

        private string _appemail;

        private System.Nullable<int> _uid;

        private string _useritname;

        private string _useritemail;

        private string _useritdept;

        private string _reason;

        private System.Nullable<int> _isgive;

        private string _product;

        private string _specs;

        /// <summary>
        /// No defaults are set: createdate, appuid, uid and isgive start null, as do all text
        /// fields, and they are inserted as NULL unless assigned.
        /// </summary>
        public purchase_session_list()
        {
        }
        /// <summary>
        /// The INSERT leaves this column out and AutoSync.OnInsert reads the generated value back
        /// afterwards, so a key assigned before insert is replaced.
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
                if ((this._id != value))
                {
                    this.SendPropertyChanging();
                    this._id = value;
                    this.SendPropertyChanged("id");
                }
            }
        }

        /// <summary>
        /// createdate is not generated by the database in this mapping, so an insert stores
        /// whatever the object holds, null included.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_createdate", DbType = "DateTime")]
        public System.Nullable<System.DateTime> createdate
        {
            get
            {
                return this._createdate;
            }
            set
            {
                if ((this._createdate != value))
                {
                    this.SendPropertyChanging();
                    this._createdate = value;
                    this.SendPropertyChanged("createdate");
                }
            }
        }

        /// <summary>
        /// appuid and uid are nullable Int columns; no Association attribute links either of them
        /// to another table here.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_appuid", DbType = "Int")]
        public System.Nullable<int> appuid
        {
            get
            {
                return this._appuid;
            }
            set
            {
                // Lifted comparison: a change from null to 0 raises events, while null to null
                // does not.
                if ((this._appuid != value))
                {
                    this.SendPropertyChanging();
                    this._appuid = value;
                    this.SendPropertyChanged("appuid");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_appusername", DbType = "NVarChar(50)")]
        public string appusername
        {
            get
            {
                return this._appusername;
            }
            set
            {
                if ((this._appusername != value))
                {
                    this.SendPropertyChanging();
                    this._appusername = value;
                    this.SendPropertyChanged("appusername");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_appdept", DbType = "NVarChar(50)")]
        public string appdept
        {
            get
            {
                return this._appdept;
            }
            set
            {
                if ((this._appdept != value))
                {
                    this.SendPropertyChanging();
                    this._appdept = value;
                    this.SendPropertyChanged("appdept");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_apptel", DbType = "NVarChar(50)")]
        public string apptel
        {
            get
            {
                return this._apptel;
            }
            set
            {
                if ((this._apptel != value))
                {
                    this.SendPropertyChanging();
                    this._apptel = value;
                    this.SendPropertyChanged("apptel");
                }
            }
        }

        /// <summary>
        /// SQL Server cannot compare Text values with =, so UpdateCheck.Never keeps appemail out of
        /// the WHERE clause that checks for conflicting edits; a concurrent change to it does not
        /// cause a ChangeConflictException.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_appemail", DbType = "Text", UpdateCheck = UpdateCheck.Never)]
        public string appemail
        {
            get
            {
                return this._appemail;
            }
            set
            {
                if ((this._appemail != value))
                {
                    this.SendPropertyChanging();
                    this._appemail = value;
                    this.SendPropertyChanged("appemail");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_uid", DbType = "Int")]
        public System.Nullable<int> uid
        {
            get
            {
                return this._uid;
            }
            set
            {
                if ((this._uid != value))
                {
                    this.SendPropertyChanging();
                    this._uid = value;
                    this.SendPropertyChanged("uid");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_useritname", DbType = "NVarChar(50)")]
        public string useritname
        {
            get
            {
                return this._useritname;
            }
            set
            {
                if ((this._useritname != value))
                {
                    this.SendPropertyChanging();
                    this._useritname = value;
                    this.SendPropertyChanged("useritname");
                }
            }
        }

        /// <summary>
        /// useritemail holds up to 50 characters, whereas appemail uses the Text type.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_useritemail", DbType = "NVarChar(50)")]
        public string useritemail
        {
            get
            {
                return this._useritemail;
            }
            set
            {
                if ((this._useritemail != value))
                {
                    this.SendPropertyChanging();
                    this._useritemail = value;
                    this.SendPropertyChanged("useritemail");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_useritdept", DbType = "NVarChar(50)")]
        public string useritdept
        {
            get
            {
                return this._useritdept;
            }
            set
            {
                if ((this._useritdept != value))
                {
                    this.SendPropertyChanging();
                    this._useritdept = value;
                    this.SendPropertyChanged("useritdept");
                }
            }
        }

        /// <summary>
        /// reason uses the same Text mapping as appemail, so it is also excluded from conflict
        /// checks on update.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_reason", DbType = "Text", UpdateCheck = UpdateCheck.Never)]
        public string reason
        {
            get
            {
                return this._reason;
            }
            set
            {
                if ((this._reason != value))
                {
                    this.SendPropertyChanging();
                    this._reason = value;
                    this.SendPropertyChanged("reason");
                }
            }
        }

        /// <summary>
        /// isgive is a nullable Int; the mapping sets no range, so any int or null is stored as
        /// given.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_isgive", DbType = "Int")]
        public System.Nullable<int> isgive
        {
            get
            {
                return this._isgive;
            }
            set
            {
                if ((this._isgive != value))
                {
                    this.SendPropertyChanging();
                    this._isgive = value;
                    this.SendPropertyChanged("isgive");
                }
            }
        }

        /// <summary>
        /// product and specs hold up to 500 characters each.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_product", DbType = "NVarChar(500)")]
        public string product
        {
            get
            {
                return this._product;
            }
            set
            {
                // String comparison is ordinal, so changing only the letter case counts as a
                // change.
                if ((this._product != value))
                {
                    this.SendPropertyChanging();
                    this._product = value;
                    this.SendPropertyChanged("product");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_specs", DbType = "NVarChar(500)")]
        public string specs
        {
            get
            {
                return this._specs;
            }
            set
            {
                if ((this._specs != value))
                {
                    this.SendPropertyChanging();
                    this._specs = value;
                    this.SendPropertyChanged("specs");
                }
            }
        }

        /// <summary>
        /// A tracking DataContext attaches its handler here to learn which objects are about to be
        /// modified.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Raised once for each setter call that actually changes a value, named after the
        /// property.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging()
        {
            // The null check skips raising the event when nobody is subscribed.
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Virtual, so a subclass can change or extend how the after-change notice is sent.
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
