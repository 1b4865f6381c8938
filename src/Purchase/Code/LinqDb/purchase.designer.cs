#pragma warning disable 1591

namespace purchase.Code.LinqDb
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="purchase")]
	public class ConnectionString : System.Data.Linq.DataContext
	{
		
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();
		
    public ConnectionString() : 
    		base(Helper.GetCon(), mappingSource)
    {
		}

    public ConnectionString(string connection) : 
    		base(connection, mappingSource)
    {
		}

    public ConnectionString(System.Data.IDbConnection connection) : 
    		base(connection, mappingSource)
    {
		}

    public ConnectionString(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
    		base(connection, mappingSource)
    {
		}

    public ConnectionString(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
    		base(connection, mappingSource)
    {
		}
		
		public System.Data.Linq.Table<purchase_po_in_list> purchase_po_in_lists
		{
			get
			{
				return this.GetTable<purchase_po_in_list>();
			}
		}
		
		public System.Data.Linq.Table<purchase_po_in_detail> purchase_po_in_details
		{
			get
			{
				return this.GetTable<purchase_po_in_detail>();
			}
		}
		
		public System.Data.Linq.Table<purchase_pd_detail> purchase_pd_details
		{
			get
			{
				return this.GetTable<purchase_pd_detail>();
			}
		}
		
		public System.Data.Linq.Table<purchase_pd_list> purchase_pd_lists
		{
			get
			{
				return this.GetTable<purchase_pd_list>();
			}
		}
		
		public System.Data.Linq.Table<purchase_order_list> purchase_order_lists
		{
			get
			{
				return this.GetTable<purchase_order_list>();
			}
		}
		
		public System.Data.Linq.Table<purchase_order_detail> purchase_order_details
		{
			get
			{
				return this.GetTable<purchase_order_detail>();
			}
		}
		
		public System.Data.Linq.Table<purchase_session_list> purchase_session_lists
		{
			get
			{
				return this.GetTable<purchase_session_list>();
			}
		}
		
		public System.Data.Linq.Table<purchase_sessiondetail> purchase_sessiondetails
		{
			get
			{
				return this.GetTable<purchase_sessiondetail>();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.purchase_po_in_lists")]
	public class purchase_po_in_list : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _id;
		
		private string _ordername;
		
		private System.Nullable<System.DateTime> _pi_date;
		
		private string _pi_types;
		
		private string _pi_company;
		
		private string _pi_buyuser;
		
		private System.Nullable<int> _appid;
		
		private string _note;
		
		private string _supplyname;
		
		private string _supplycontactname;
		
		private string _supplytel;
		
		private string _supplymobile;
		
		private string _tax_head;
		
		private string _tax_type;
		
		private string _tax_code;
		
		private System.Nullable<decimal> _tax_rate;
		
		private System.Nullable<decimal> _tax_amount;
		
		private System.Nullable<decimal> _total;
		
		private System.Nullable<decimal> _discount;
		
		private System.Nullable<decimal> _numbers;
		
		private System.Nullable<decimal> _realprice;
		
		private System.Nullable<System.DateTime> _createdate;
		
		private string _opuser;
		
    public purchase_po_in_list()
    {
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ordername", DbType="NVarChar(50)")]
		public string ordername
		{
			get
			{
				return this._ordername;
			}
			set
			{
				if ((this._ordername != value))
				{
					this.SendPropertyChanging();
					this._ordername = value;
					this.SendPropertyChanged("ordername");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_pi_date", DbType="DateTime")]
		public System.Nullable<System.DateTime> pi_date
		{
			get
			{
				return this._pi_date;
			}
			set
			{
				if ((this._pi_date != value))
				{
					this.SendPropertyChanging();
					this._pi_date = value;
					this.SendPropertyChanged("pi_date");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_pi_types", DbType="NVarChar(50)")]
		public string pi_types
		{
			get
			{
				return this._pi_types;
			}
			set
			{
				if ((this._pi_types != value))
				{
					this.SendPropertyChanging();
					this._pi_types = value;
					this.SendPropertyChanged("pi_types");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_pi_company", DbType="NChar(10)")]
		public string pi_company
		{
			get
			{
				return this._pi_company;
			}
			set
			{
				if ((this._pi_company != value))
				{
					this.SendPropertyChanging();
					this._pi_company = value;
					this.SendPropertyChanged("pi_company");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_pi_buyuser", DbType="NVarChar(50)")]
		public string pi_buyuser
		{
			get
			{
				return this._pi_buyuser;
			}
			set
			{
				if ((this._pi_buyuser != value))
				{
					this.SendPropertyChanging();
					this._pi_buyuser = value;
					this.SendPropertyChanged("pi_buyuser");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_appid", DbType="Int")]
		public System.Nullable<int> appid
		{
			get
			{
				return this._appid;
			}
			set
			{
				if ((this._appid != value))
				{
					this.SendPropertyChanging();
					this._appid = value;
					this.SendPropertyChanged("appid");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_note", DbType="NVarChar(1000)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_supplyname", DbType="NVarChar(50)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_supplycontactname", DbType="NVarChar(50)")]
		public string supplycontactname
		{
			get
			{
				return this._supplycontactname;
			}
			set
			{
				if ((this._supplycontactname != value))
				{
					this.SendPropertyChanging();
					this._supplycontactname = value;
					this.SendPropertyChanged("supplycontactname");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_supplytel", DbType="NVarChar(50)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_supplymobile", DbType="NVarChar(50)")]
		public string supplymobile
		{
			get
			{
				return this._supplymobile;
			}
			set
			{
				if ((this._supplymobile != value))
				{
					this.SendPropertyChanging();
					this._supplymobile = value;
					this.SendPropertyChanged("supplymobile");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_tax_head", DbType="NVarChar(50)")]
		public string tax_head
		{
			get
			{
				return this._tax_head;
			}
			set
			{
				if ((this._tax_head != value))
				{
					this.SendPropertyChanging();
					this._tax_head = value;
					this.SendPropertyChanged("tax_head");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_tax_type", DbType="NVarChar(50)")]
		public string tax_type
		{
			get
			{
				return this._tax_type;
			}
			set
			{
				if ((this._tax_type != value))
				{
					this.SendPropertyChanging();
					this._tax_type = value;
					this.SendPropertyChanged("tax_type");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_tax_code", DbType="NVarChar(50)")]
		public string tax_code
		{
			get
			{
				return this._tax_code;
			}
			set
			{
				if ((this._tax_code != value))
				{
					this.SendPropertyChanging();
					this._tax_code = value;
					this.SendPropertyChanged("tax_code");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_tax_rate", DbType="Decimal(6,2)")]
		public System.Nullable<decimal> tax_rate
		{
			get
			{
				return this._tax_rate;
			}
			set
			{
				if ((this._tax_rate != value))
				{
					this.SendPropertyChanging();
					this._tax_rate = value;
					this.SendPropertyChanged("tax_rate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_tax_amount", DbType="Decimal(18,2)")]
		public System.Nullable<decimal> tax_amount
		{
			get
			{
				return this._tax_amount;
			}
			set
			{
				if ((this._tax_amount != value))
				{
					this.SendPropertyChanging();
					this._tax_amount = value;
					this.SendPropertyChanged("tax_amount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_total", DbType="Decimal(18,2)")]
		public System.Nullable<decimal> total
		{
			get
			{
				return this._total;
			}
			set
			{
				if ((this._total != value))
				{
					this.SendPropertyChanging();
					this._total = value;
					this.SendPropertyChanged("total");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_discount", DbType="Decimal(18,2)")]
		public System.Nullable<decimal> discount
		{
			get
			{
				return this._discount;
			}
			set
			{
				if ((this._discount != value))
				{
					this.SendPropertyChanging();
					this._discount = value;
					this.SendPropertyChanged("discount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_numbers", DbType="Decimal(18,2)")]
		public System.Nullable<decimal> numbers
		{
			get
			{
				return this._numbers;
			}
			set
			{
				if ((this._numbers != value))
				{
					this.SendPropertyChanging();
					this._numbers = value;
					this.SendPropertyChanged("numbers");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_realprice", DbType="Decimal(18,2)")]
		public System.Nullable<decimal> realprice
		{
			get
			{
				return this._realprice;
			}
			set
			{
				if ((this._realprice != value))
				{
					this.SendPropertyChanging();
					this._realprice = value;
					this.SendPropertyChanged("realprice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_createdate", DbType="DateTime")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_opuser", DbType="NVarChar(50)")]
		public string opuser
		{
			get
			{
				return this._opuser;
			}
			set
			{
				if ((this._opuser != value))
				{
					this.SendPropertyChanging();
					this._opuser = value;
					this.SendPropertyChanged("opuser");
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
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.purchase_po_in_details")]
	public class purchase_po_in_detail : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _id;
		
		private System.Nullable<int> _po_in_id;
		
		private System.Nullable<int> _product_id;
		
		private string _code;
		
		private string _spec;
		
		private string _store;
		
		private string _piece;
		
		private System.Nullable<decimal> _number;
		
		private System.Nullable<decimal> _price;
		
		private string _note;
		
		private System.Nullable<decimal> _subtotal;
		
		private System.Nullable<System.DateTime> _createdate;
		
		private string _opuser;
		
		private string _product_name;
		
		private System.Nullable<int> _cat1id;
		
		private string _cat1name;
		
		private System.Nullable<int> _cat2id;
		
		private string _cat2name;
		
    public purchase_po_in_detail()
    {
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_po_in_id", DbType="Int")]
		public System.Nullable<int> po_in_id
		{
			get
			{
				return this._po_in_id;
			}
			set
			{
				if ((this._po_in_id != value))
				{
					this.SendPropertyChanging();
					this._po_in_id = value;
					this.SendPropertyChanged("po_in_id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_product_id", DbType="Int")]
		public System.Nullable<int> product_id
		{
			get
			{
				return this._product_id;
			}
			set
			{
				if ((this._product_id != value))
				{
					this.SendPropertyChanging();
					this._product_id = value;
					this.SendPropertyChanged("product_id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_code", DbType="NVarChar(50)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_spec", DbType="NVarChar(50)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_store", DbType="NVarChar(50)")]
		public string store
		{
			get
			{
				return this._store;
			}
			set
			{
				if ((this._store != value))
				{
					this.SendPropertyChanging();
					this._store = value;
					this.SendPropertyChanged("store");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_piece", DbType="NVarChar(50)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_number", DbType="Decimal(18,2)")]
		public System.Nullable<decimal> number
		{
			get
			{
				return this._number;
			}
			set
			{
				if ((this._number != value))
				{
					this.SendPropertyChanging();
					this._number = value;
					this.SendPropertyChanged("number");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_price", DbType="Decimal(18,2)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_note", DbType="NVarChar(1000)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_subtotal", DbType="Decimal(18,2)")]
		public System.Nullable<decimal> subtotal
		{
			get
			{
				return this._subtotal;
			}
			set
			{
				if ((this._subtotal != value))
				{
					this.SendPropertyChanging();
					this._subtotal = value;
					this.SendPropertyChanged("subtotal");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_createdate", DbType="DateTime")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_opuser", DbType="NVarChar(50)")]
		public string opuser
		{
			get
			{
				return this._opuser;
			}
			set
			{
				if ((this._opuser != value))
				{
					this.SendPropertyChanging();
					this._opuser = value;
					this.SendPropertyChanged("opuser");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_product_name", DbType="NVarChar(50)")]
		public string product_name
		{
			get
			{
				return this._product_name;
			}
			set
			{
				if ((this._product_name != value))
				{
					this.SendPropertyChanging();
					this._product_name = value;
					this.SendPropertyChanged("product_name");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cat1id", DbType="int")]
		public System.Nullable<int> cat1id
		{
			get
			{
				return this._cat1id;
			}
			set
			{
				if ((this._cat1id != value))
				{
					this.SendPropertyChanging();
					this._cat1id = value;
					this.SendPropertyChanged("cat1id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cat1name", DbType="nvarchar(200)")]
		public string cat1name
		{
			get
			{
				return this._cat1name;
			}
			set
			{
				if ((this._cat1name != value))
				{
					this.SendPropertyChanging();
					this._cat1name = value;
					this.SendPropertyChanged("cat1name");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cat2id", DbType="int")]
		public System.Nullable<int> cat2id
		{
			get
			{
				return this._cat2id;
			}
			set
			{
				if ((this._cat2id != value))
				{
					this.SendPropertyChanging();
					this._cat2id = value;
					this.SendPropertyChanged("cat2id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cat2name", DbType="nvarchar(200)")]
		public string cat2name
		{
			get
			{
				return this._cat2name;
			}
			set
			{
				if ((this._cat2name != value))
				{
					this.SendPropertyChanging();
					this._cat2name = value;
					this.SendPropertyChanged("cat2name");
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
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.purchase_pd_details")]
	public class purchase_pd_detail : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _id;
		
		private System.Nullable<int> _product_id;
		
		private string _produc_name;
		
		private string _code;
		
		private string _spec;
		
		private string _piece;
		
		private System.Nullable<decimal> _moq;
		
		private System.Nullable<decimal> _currentinstore;
		
		private System.Nullable<decimal> _realnum;
		
		private string _result;
		
		private string _note;
		
		private int _pdid;
		
    public purchase_pd_detail()
    {
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_product_id", DbType="Int")]
		public System.Nullable<int> product_id
		{
			get
			{
				return this._product_id;
			}
			set
			{
				if ((this._product_id != value))
				{
					this.SendPropertyChanging();
					this._product_id = value;
					this.SendPropertyChanged("product_id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_produc_name", DbType="NChar(10)")]
		public string product_name
		{
			get
			{
				return this._produc_name;
			}
			set
			{
				if ((this._produc_name != value))
				{
					this.SendPropertyChanging();
					this._produc_name = value;
					this.SendPropertyChanged("product_name");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_code", DbType="NVarChar(50)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_spec", DbType="NVarChar(200)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_piece", DbType="NVarChar(50)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_moq", DbType="Decimal(18,2)")]
		public System.Nullable<decimal> moq
		{
			get
			{
				return this._moq;
			}
			set
			{
				if ((this._moq != value))
				{
					this.SendPropertyChanging();
					this._moq = value;
					this.SendPropertyChanged("moq");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_currentinstore", DbType="Decimal(18,2)")]
		public System.Nullable<decimal> currentinstore
		{
			get
			{
				return this._currentinstore;
			}
			set
			{
				if ((this._currentinstore != value))
				{
					this.SendPropertyChanging();
					this._currentinstore = value;
					this.SendPropertyChanged("currentinstore");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_realnum", DbType="Decimal(18,2)")]
		public System.Nullable<decimal> realnum
		{
			get
			{
				return this._realnum;
			}
			set
			{
				if ((this._realnum != value))
				{
					this.SendPropertyChanging();
					this._realnum = value;
					this.SendPropertyChanged("realnum");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_result", DbType="NVarChar(50)")]
		public string pd_result
		{
			get
			{
				return this._result;
			}
			set
			{
				if ((this._result != value))
				{
					this.SendPropertyChanging();
					this._result = value;
					this.SendPropertyChanged("pd_result");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_note", DbType="NVarChar(500)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_pdid", DbType="Int NOT NULL")]
		public int pdid
		{
			get
			{
				return this._pdid;
			}
			set
			{
				if ((this._pdid != value))
				{
					this.SendPropertyChanging();
					this._pdid = value;
					this.SendPropertyChanged("pdid");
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
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
#pragma warning restore 1591
