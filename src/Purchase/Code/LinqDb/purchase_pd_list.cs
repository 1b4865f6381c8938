/*
 * Maps rows of dbo.purchase_pd_lists to objects for LINQ to SQL: an identity key, two nullable
 * DateTime columns and four text columns, each held in a private field. Loaded rows fill the
 * fields directly. Property setters ignore unchanged values; otherwise they raise
 * PropertyChanging, store the value and raise PropertyChanged, so a tracking DataContext can
 * record the edit for SubmitChanges.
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
    [Table(Name = "dbo.purchase_pd_lists")]
    public class purchase_pd_list : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Shared empty-name args, so one object serves every PropertyChanging event.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        /// <summary>
        /// 0 until an insert returns the database-generated key.
        /// </summary>
        private int _id;

        private string _pdtypes;

        private string _pdusername;

        private System.Nullable<System.DateTime> _pddate;

        private string _note;

        /// <summary>
        /// The field name differs from its property: this field backs opuser.
        /// </summary>
        private string _opusername;

        private System.Nullable<System.DateTime> _opdate;

        public purchase_pd_list()
        {
        }
        /// <summary>
        /// The database assigns the key; after SubmitChanges inserts the row, AutoSync.OnInsert
        /// writes it into _id through the Storage field rather than the setter, so no change events
        /// fire for it.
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
        /// pdtypes and pdusername each hold up to 50 characters.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_pdtypes", DbType = "NVarChar(50)")]
        public string pdtypes
        {
            get
            {
                return this._pdtypes;
            }
            set
            {
                if ((this._pdtypes != value))
                {
                    this.SendPropertyChanging();
                    this._pdtypes = value;
                    this.SendPropertyChanged("pdtypes");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_pdusername", DbType = "NVarChar(50)")]
        public string pdusername
        {
            get
            {
                return this._pdusername;
            }
            set
            {
                if ((this._pdusername != value))
                {
                    this.SendPropertyChanging();
                    this._pdusername = value;
                    this.SendPropertyChanged("pdusername");
                }
            }
        }

        /// <summary>
        /// pddate and opdate are nullable; a null is written as NULL, and non-null values are
        /// stored at SQL datetime precision, which is coarser than .NET DateTime.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_pddate", DbType = "DateTime")]
        public System.Nullable<System.DateTime> pddate
        {
            get
            {
                return this._pddate;
            }
            set
            {
                if ((this._pddate != value))
                {
                    this.SendPropertyChanging();
                    this._pddate = value;
                    this.SendPropertyChanged("pddate");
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
        /// Storage names _opusername but no Name is given, so the column name comes from the
        /// property: the column read and written is opuser, not opusername.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_opusername", DbType = "NVarChar(50)")]
        public string opuser
        {
            get
            {
                return this._opusername;
            }
            set
            {
                if ((this._opusername != value))
                {
                    this.SendPropertyChanging();
                    this._opusername = value;
                    // The event names the property opuser, not its field.
                    this.SendPropertyChanged("opuser");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_opdate", DbType = "DateTime")]
        public System.Nullable<System.DateTime> opdate
        {
            get
            {
                return this._opdate;
            }
            set
            {
                if ((this._opdate != value))
                {
                    this.SendPropertyChanging();
                    this._opdate = value;
                    this.SendPropertyChanged("opdate");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called by every setter before the write, so the tracker sees the original values of this
        /// row.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Called after the write with the setter's property name; a new args object is made for
        /// each call.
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
