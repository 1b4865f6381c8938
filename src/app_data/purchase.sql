CREATE TABLE [dbo].[purchase_session_lists] (
	[id] [int] IDENTITY(1,1) NOT NULL,
	[createdate] [datetime] NULL DEFAULT (getdate()),
	[appuid] [int] NULL,
	[appusername] [nvarchar](50) NULL,
	[appdept] [nvarchar](50) NULL,
	[apptel] [nvarchar](50) NULL,
	[appemail] [nvarchar](max) NULL,
	[uid] [int] NULL,
	[useritname] [nvarchar](50) NULL,
	[useritemail] [nvarchar](50) NULL,
	[useritdept] [nvarchar](50) NULL,
	[reason] [nvarchar](max) NULL,
	[isgive] [int] NULL DEFAULT (0),
	[product] [nvarchar](500) NULL,
	[specs] [nvarchar](500) NULL,
	[types] [nvarchar](50) NULL,
	[isthesame] [int] NULL DEFAULT (0),
	[totalnum] [int] NULL DEFAULT (0),
	[totalprice] [decimal](18, 2) NULL DEFAULT (0),
	[ponum] [nvarchar](50) NULL,
	[attachment] [nvarchar](max) NULL,
	[ck_type] [nvarchar](10) NULL,
	[process] [int] NULL DEFAULT (1),
	[issubmit] [int] NULL DEFAULT (0),
	[auditstatus] [int] NULL DEFAULT (0),
	[audituid] [int] NULL DEFAULT (0),
	[auditusername] [nvarchar](50) NULL,
	[auditdate] [datetime] NULL,
	[audit1uid] [int] NULL DEFAULT (0),
	[audit1name] [nvarchar](50) NULL,
	[audit1status] [int] NULL DEFAULT (0),
	[audit1date] [datetime] NULL,
	[audit1note] [nvarchar](max) NULL,
	[audit2uid] [int] NULL DEFAULT (0),
	[audit2name] [nvarchar](50) NULL,
	[audit2status] [int] NULL DEFAULT (0),
	[audit2date] [datetime] NULL,
	[audit2note] [nvarchar](max) NULL,
	[cgmgruid] [int] NULL DEFAULT (0),
	[cgmgrname] [nvarchar](50) NULL,
	[cgmgrstatus] [int] NULL DEFAULT (0),
	[cgmgrdate] [datetime] NULL,
	[cgmgrnote] [nvarchar](max) NULL,
	[mgruid] [int] NULL DEFAULT (0),
	[mgrname] [nvarchar](50) NULL,
	[mgrstatus] [int] NULL DEFAULT (0),
	[mgrdate] [datetime] NULL,
	[mgrnote] [nvarchar](max) NULL,
	[audit3uid] [int] NULL DEFAULT (0),
	[audit3name] [nvarchar](50) NULL,
	[audit3status] [int] NULL DEFAULT (0),
	[audit3date] [datetime] NULL,
	[audit3note] [nvarchar](max) NULL,
	[waituid] [int] NULL DEFAULT (0),
	[waitname] [nvarchar](50) NULL,
	[fhnote] [nvarchar](max) NULL DEFAULT (''),
	[isback] [int] NULL DEFAULT (0),
	[isreturn] [int] NULL DEFAULT (0),
	[return_date] [datetime] NULL DEFAULT ('1900-01-01'),
	[return_submit_date] [datetime] NULL,
	[actual_return_date] [datetime] NULL,
	[audit_returndate] [datetime] NULL,
	[audit_returnname] [nvarchar](50) NULL,
	[audit_returnuid] [int] NULL DEFAULT (0),
	[audit_return_note] [nvarchar](500) NULL,
	CONSTRAINT [PK_purchase_session_lists] PRIMARY KEY ([id])
)
GO
CREATE TABLE [dbo].[purchase_sessiondetails] (
	[id] [int] IDENTITY(1,1) NOT NULL,
	[sid] [int] NULL,
	[category1id] [int] NULL,
	[category1name] [nvarchar](200) NULL,
	[category2id] [int] NULL,
	[category2name] [nvarchar](200) NULL,
	[category3id] [int] NULL,
	[category3name] [nvarchar](500) NULL,
	[product_id] [int] NULL,
	[product_name] [nvarchar](500) NULL,
	[number] [int] NULL DEFAULT (0),
	[price] [decimal](18, 2) NULL DEFAULT (0),
	[spec] [nvarchar](200) NULL,
	[piece] [nvarchar](50) NULL,
	[code] [nvarchar](50) NULL,
	[intro] [nvarchar](max) NULL,
	[appuid] [int] NULL,
	[appuname] [nvarchar](50) NULL,
	[uid] [int] NULL,
	[currency] [nvarchar](20) NULL,
	[requiredate] [nvarchar](20) NULL,
	[supplyprocode] [nvarchar](50) NULL,
	[useitdept] [nvarchar](50) NULL,
	[createdate] [datetime] NULL DEFAULT (getdate()),
	[isgenorder] [int] NULL DEFAULT (0),
	[isfh] [int] NULL DEFAULT (0),
	[isdel] [int] NULL DEFAULT (0),
	[admauditstatus] [int] NULL DEFAULT (0),
	[zccode] [nvarchar](50) NULL,
	[filename] [nvarchar](500) NULL,
	CONSTRAINT [PK_purchase_sessiondetails] PRIMARY KEY ([id])
)
GO
CREATE TABLE [dbo].[purchase_categories] (
	[id] [int] IDENTITY(1,1) NOT NULL,
	[catname] [nvarchar](200) NULL,
	[parentid] [int] NULL DEFAULT (0),
	[iscat] [int] NULL DEFAULT (0),
	[pinyin] [nvarchar](50) NULL DEFAULT (''),
	[orderid] [int] NULL DEFAULT (0),
	[types] [nvarchar](50) NULL,
	[code] [nvarchar](50) NULL,
	[spec] [nvarchar](200) NULL,
	[piece] [nvarchar](50) NULL,
	[price] [decimal](18, 2) NULL DEFAULT (0),
	[currency] [nvarchar](20) NULL,
	[leadtime] [nvarchar](50) NULL,
	[moq] [int] NOT NULL DEFAULT (0),
	[shipmethod] [nvarchar](50) NULL,
	[supplycode] [nvarchar](50) NULL,
	[supplyname] [nvarchar](200) NULL,
	[supplyprocode] [nvarchar](50) NULL,
	[pricenote] [nvarchar](500) NULL,
	[manufacturer] [nvarchar](200) NULL,
	[mpn] [nvarchar](100) NULL,
	[envprotect] [nvarchar](10) NULL,
	[attach1] [nvarchar](500) NULL,
	[attach2] [nvarchar](500) NULL,
	[IsInprice] [int] NULL DEFAULT (0),
	[note] [nvarchar](max) NULL,
	[defaultuser] [nvarchar](50) NULL,
	[currentInStore] [int] NOT NULL DEFAULT (0),
	[lastpddate] [datetime] NULL,
	[lastpduser] [nvarchar](50) NULL,
	[avtor] [nvarchar](500) NULL,
	[attach] [nvarchar](max) NULL,
	[attachedit] [nvarchar](max) NULL,
	[opuser] [nvarchar](50) NULL,
	[updatedate] [datetime] NULL,
	[updateuser] [nvarchar](50) NULL,
	[createdate] [datetime] NULL DEFAULT (getdate()),
	[opdate] [datetime] NULL,
	[opname] [nvarchar](50) NULL,
	[opuid] [int] NULL,
	CONSTRAINT [PK_purchase_categories] PRIMARY KEY ([id])
)
GO
CREATE TABLE [dbo].[purchase_order_lists] (
	[id] [int] IDENTITY(1,1) NOT NULL,
	[ordernum] [nvarchar](50) NULL,
	[orderdate] [datetime] NULL,
	[supplyname] [nvarchar](500) NULL,
	[supplygroup] [nvarchar](50) NULL,
	[supplycontact] [nvarchar](50) NULL,
	[supplytel] [nvarchar](50) NULL,
	[supplymobile] [nvarchar](50) NULL,
	[supplyfax] [nvarchar](100) NULL,
	[supplycode] [nvarchar](50) NULL,
	[supplyemail] [nvarchar](500) NULL,
	[companyname] [nvarchar](500) NULL,
	[companycontact] [nvarchar](50) NULL,
	[companytel] [nvarchar](50) NULL,
	[companyfax] [nvarchar](50) NULL,
	[companyemail] [nvarchar](500) NULL,
	[userdept] [nvarchar](100) NULL,
	[incoterm] [nvarchar](100) NULL,
	[address] [nvarchar](500) NULL,
	[paycircle] [nvarchar](200) NULL,
	[invoicetype] [nvarchar](200) NULL,
	[taxrate] [nvarchar](50) NULL,
	[incompany] [nvarchar](500) NULL,
	[payment] [nvarchar](200) NULL,
	[note] [nvarchar](1000) NULL,
	[adddate] [datetime] NULL,
	[opuser] [nvarchar](50) NULL,
	[codes] [nvarchar](max) NULL,
	[proname] [nvarchar](max) NULL,
	[isreceive] [int] NULL DEFAULT (0),
	[receivedate] [datetime] NULL,
	[isrk] [int] NULL DEFAULT (0),
	CONSTRAINT [PK_purchase_order_lists] PRIMARY KEY ([id])
)
GO
CREATE TABLE [dbo].[purchase_order_details] (
	[id] [int] IDENTITY(1,1) NOT NULL,
	[oid] [int] NULL,
	[sid] [int] NULL,
	[siddetailid] [int] NULL,
	[cat1id] [int] NULL,
	[cat1name] [nvarchar](200) NULL,
	[cat2id] [int] NULL,
	[cat2name] [nvarchar](200) NULL,
	[cat3id] [int] NULL,
	[cat3name] [nvarchar](500) NULL,
	[code] [nvarchar](50) NULL,
	[spec] [nvarchar](200) NULL,
	[piece] [nvarchar](50) NULL,
	[price] [decimal](18, 2) NULL DEFAULT (0),
	[number] [decimal](18, 2) NULL DEFAULT (0),
	[totalprice] [decimal](18, 2) NULL DEFAULT (0),
	[intro] [nvarchar](max) NULL,
	[note] [nvarchar](500) NULL,
	[sapid] [nvarchar](50) NULL,
	[appdate] [datetime] NULL,
	[useitdept] [nvarchar](50) NULL,
	[requiredate] [nvarchar](20) NULL,
	[currency] [nvarchar](20) NULL,
	[supplyprocode] [nvarchar](50) NULL,
	[isaudit2] [int] NULL DEFAULT (0),
	CONSTRAINT [PK_purchase_order_details] PRIMARY KEY ([id])
)
GO
CREATE TABLE [dbo].[purchase_po_in_lists] (
	[id] [int] IDENTITY(1,1) NOT NULL,
	[ordername] [nvarchar](50) NULL,
	[pi_date] [datetime] NULL,
	[pi_types] [nvarchar](50) NULL,
	[pi_company] [nvarchar](500) NULL,
	[pi_buyuser] [nvarchar](50) NULL,
	[appid] [int] NULL,
	[note] [nvarchar](1000) NULL,
	[supplyname] [nvarchar](500) NULL,
	[supplycontactname] [nvarchar](50) NULL,
	[supplytel] [nvarchar](50) NULL,
	[supplymobile] [nvarchar](50) NULL,
	[tax_head] [nvarchar](50) NULL,
	[tax_type] [nvarchar](200) NULL,
	[tax_code] [nvarchar](50) NULL,
	[tax_rate] [nvarchar](50) NULL,
	[tax_amount] [decimal](18, 2) NULL,
	[total] [decimal](18, 2) NULL,
	[discount] [decimal](18, 2) NULL,
	[numbers] [decimal](18, 2) NULL,
	[realprice] [decimal](18, 2) NULL,
	[createdate] [datetime] NULL DEFAULT (getdate()),
	[opuser] [nvarchar](50) NULL,
	[details] [nvarchar](max) NULL,
	[specs] [nvarchar](max) NULL,
	CONSTRAINT [PK_purchase_po_in_lists] PRIMARY KEY ([id])
)
GO
CREATE TABLE [dbo].[purchase_po_in_details] (
	[id] [int] IDENTITY(1,1) NOT NULL,
	[po_in_id] [int] NULL,
	[product_id] [int] NULL,
	[product_name] [nvarchar](500) NULL,
	[cat1id] [int] NULL,
	[cat1name] [nvarchar](200) NULL,
	[cat2id] [int] NULL,
	[cat2name] [nvarchar](200) NULL,
	[code] [nvarchar](50) NULL,
	[spec] [nvarchar](200) NULL,
	[store] [nvarchar](50) NULL,
	[piece] [nvarchar](50) NULL,
	[number] [decimal](18, 2) NULL DEFAULT (0),
	[price] [decimal](18, 2) NULL DEFAULT (0),
	[note] [nvarchar](1000) NULL,
	[subtotal] [decimal](18, 2) NULL,
	[zccode] [nvarchar](50) NULL,
	[createdate] [datetime] NULL,
	[opuser] [nvarchar](50) NULL,
	CONSTRAINT [PK_purchase_po_in_details] PRIMARY KEY ([id])
)
GO
CREATE TABLE [dbo].[purchase_pd_lists] (
	[id] [int] IDENTITY(1,1) NOT NULL,
	[pdtypes] [nvarchar](50) NULL,
	[pdusername] [nvarchar](50) NULL,
	[pddate] [datetime] NULL,
	[note] [nvarchar](500) NULL,
	[opuser] [nvarchar](50) NULL,
	[opdate] [datetime] NULL,
	CONSTRAINT [PK_purchase_pd_lists] PRIMARY KEY ([id])
)
GO
CREATE TABLE [dbo].[purchase_pd_details] (
	[id] [int] IDENTITY(1,1) NOT NULL,
	[pdid] [int] NOT NULL,
	[product_id] [int] NULL,
	[product_name] [nvarchar](500) NULL,
	[code] [nvarchar](50) NULL,
	[spec] [nvarchar](200) NULL,
	[piece] [nvarchar](50) NULL,
	[moq] [decimal](18, 2) NULL,
	[currentinstore] [decimal](18, 2) NULL,
	[realnum] [decimal](18, 2) NULL,
	[pd_result] [nvarchar](50) NULL,
	[note] [nvarchar](500) NULL,
	CONSTRAINT [PK_purchase_pd_details] PRIMARY KEY ([id])
)
GO
CREATE TABLE [dbo].[purchase_supply] (
	[id] [int] IDENTITY(1,1) NOT NULL,
	[supplyname] [nvarchar](200) NULL,
	[supplycode] [nvarchar](50) NULL,
	[contactname] [nvarchar](50) NULL,
	[mobile] [nvarchar](100) NULL,
	[email] [nvarchar](100) NULL,
	[tel] [nvarchar](100) NULL,
	[fax] [nvarchar](100) NULL,
	[purchaseuser] [nvarchar](50) NULL,
	[website] [nvarchar](200) NULL,
	[incoterm] [nvarchar](100) NULL,
	[groupname] [nvarchar](100) NULL,
	[paycircle] [nvarchar](100) NULL,
	[bankusername] [nvarchar](200) NULL,
	[banknum] [nvarchar](100) NULL,
	[payment] [nvarchar](100) NULL,
	[invoicetype] [nvarchar](100) NULL,
	[taxrate] [nvarchar](50) NULL,
	[address] [nvarchar](500) NULL,
	[note] [nvarchar](max) NULL,
	[createdate] [datetime] NULL DEFAULT (getdate()),
	[opdate] [datetime] NULL,
	[opname] [nvarchar](50) NULL,
	[opuid] [int] NULL,
	CONSTRAINT [PK_purchase_supply] PRIMARY KEY ([id])
)
GO
CREATE TABLE [dbo].[purchase_supply_group] (
	[id] [int] IDENTITY(1,1) NOT NULL,
	[groupname] [nvarchar](100) NULL,
	CONSTRAINT [PK_purchase_supply_group] PRIMARY KEY ([id])
)
GO
CREATE TABLE [dbo].[purchase_supply_product] (
	[id] [int] IDENTITY(1,1) NOT NULL,
	[mcode] [nvarchar](50) NULL,
	[scode] [nvarchar](50) NULL,
	[sname] [nvarchar](200) NULL,
	[price] [decimal](18, 2) NULL DEFAULT (0),
	[currency] [nvarchar](20) NULL,
	[note] [nvarchar](500) NULL,
	[opname] [nvarchar](50) NULL,
	[opuid] [int] NULL,
	[opdate] [datetime] NULL,
	[createdate] [datetime] NULL DEFAULT (getdate()),
	CONSTRAINT [PK_purchase_supply_product] PRIMARY KEY ([id])
)
GO
CREATE TABLE [dbo].[purchase_historyprice] (
	[id] [int] IDENTITY(1,1) NOT NULL,
	[pid] [int] NULL,
	[price] [decimal](18, 2) NULL,
	[adddate] [datetime] NULL DEFAULT (getdate()),
	[code] [nvarchar](50) NULL,
	CONSTRAINT [PK_purchase_historyprice] PRIMARY KEY ([id])
)
GO
CREATE TABLE [dbo].[purchase_cat_logs] (
	[id] [int] IDENTITY(1,1) NOT NULL,
	[catid] [int] NULL,
	[catname] [nvarchar](200) NULL,
	[optype] [nvarchar](20) NULL,
	[contents] [nvarchar](500) NULL,
	[opdate] [datetime] NULL DEFAULT (getdate()),
	[opuser] [nvarchar](50) NULL,
	CONSTRAINT [PK_purchase_cat_logs] PRIMARY KEY ([id])
)
GO
CREATE TABLE [dbo].[purchase_param] (
	[id] [int] IDENTITY(1,1) NOT NULL,
	[types] [nvarchar](50) NULL,
	[paramname] [nvarchar](100) NULL,
	[orderid] [int] NULL DEFAULT (0),
	CONSTRAINT [PK_purchase_param] PRIMARY KEY ([id])
)
GO
CREATE TABLE [dbo].[purchase_log] (
	[id] [int] IDENTITY(1,1) NOT NULL,
	[appid] [int] NULL,
	[opusername] [nvarchar](50) NULL,
	[contents] [nvarchar](max) NULL,
	[types] [nvarchar](200) NULL,
	[ip] [nvarchar](50) NULL,
	[fromid] [int] NULL,
	[toid] [int] NULL,
	[createdate] [datetime] NULL DEFAULT (getdate()),
	CONSTRAINT [PK_purchase_log] PRIMARY KEY ([id])
)
GO
CREATE TABLE [dbo].[purchase_company] (
	[id] [int] IDENTITY(1,1) NOT NULL,
	[companyname] [nvarchar](200) NULL,
	[address] [nvarchar](500) NULL,
	CONSTRAINT [PK_purchase_company] PRIMARY KEY ([id])
)
GO
CREATE TABLE [dbo].[purchase_store] (
	[id] [int] IDENTITY(1,1) NOT NULL,
	[housename] [nvarchar](100) NULL,
	[housetype] [nvarchar](100) NULL,
	[goodscat] [nvarchar](100) NULL,
	[useitdept] [nvarchar](100) NULL,
	[keypeople] [nvarchar](100) NULL,
	CONSTRAINT [PK_purchase_store] PRIMARY KEY ([id])
)
GO
CREATE TABLE [dbo].[purchase_products] (
	[id] [int] IDENTITY(1,1) NOT NULL,
	[catid] [int] NULL,
	[productname] [nvarchar](200) NULL,
	[code] [nvarchar](50) NULL,
	[piece] [nvarchar](50) NULL,
	[price] [decimal](18, 2) NULL DEFAULT (0),
	[orderid] [int] NULL DEFAULT (0),
	[spec] [nvarchar](200) NULL,
	[storein] [int] NULL DEFAULT (0),
	[note] [nvarchar](max) NULL,
	CONSTRAINT [PK_purchase_products] PRIMARY KEY ([id])
)
GO
CREATE TABLE [dbo].[purchase_storeindetails] (
	[id] [int] IDENTITY(1,1) NOT NULL,
	[catid] [int] NULL,
	[catname] [nvarchar](200) NULL,
	[productid] [int] NULL,
	[productname] [nvarchar](200) NULL,
	[number] [int] NULL DEFAULT (0),
	[spec] [nvarchar](200) NULL,
	[piece] [nvarchar](50) NULL,
	[intro] [nvarchar](max) NULL,
	[sid] [int] NULL,
	[appuid] [int] NULL,
	[appuname] [nvarchar](50) NULL,
	[totalprice] [decimal](18, 2) NULL DEFAULT (0),
	[createdate] [datetime] NULL DEFAULT (getdate()),
	CONSTRAINT [PK_purchase_storeindetails] PRIMARY KEY ([id])
)
GO
CREATE TABLE [dbo].[sh_logs] (
	[id] [int] IDENTITY(1,1) NOT NULL,
	[shid] [int] NULL,
	[uid] [int] NULL,
	[myauditstatus] [int] NULL,
	[myauditnote] [nvarchar](max) NULL,
	[createdate] [datetime] NULL DEFAULT (getdate()),
	CONSTRAINT [PK_sh_logs] PRIMARY KEY ([id])
)
GO
CREATE TABLE [dbo].[car_docs] (
	[id] [int] IDENTITY(1,1) NOT NULL,
	[username] [nvarchar](50) NULL,
	[docs] [varbinary](max) NULL,
	[filename] [nvarchar](200) NULL,
	[ext] [nvarchar](10) NULL,
	[length] [int] NULL,
	[contentType] [nvarchar](50) NULL,
	[size] [nvarchar](20) NULL,
	[isdelete] [int] NULL DEFAULT (0),
	[uid] [int] NULL,
	[click] [int] NULL DEFAULT (0),
	[guid] [nvarchar](70) NULL,
	[tag] [nvarchar](50) NULL,
	[sessionguid] [nvarchar](70) NULL,
	[backid] [int] NULL DEFAULT (0),
	[createdate] [datetime] NULL DEFAULT (getdate()),
	CONSTRAINT [PK_car_docs] PRIMARY KEY ([id])
)
GO
CREATE TABLE [dbo].[users_users] (
	[uid] [int] IDENTITY(1,1) NOT NULL,
	[username] [nvarchar](50) NULL,
	[password] [nvarchar](50) NULL,
	[displayname] [nvarchar](50) NULL,
	[email] [nvarchar](100) NULL,
	[department] [nvarchar](100) NULL,
	[tel] [nvarchar](50) NULL,
	[fax] [nvarchar](50) NULL,
	[mobile] [nvarchar](50) NULL,
	[office] [nvarchar](100) NULL,
	[title] [nvarchar](100) NULL,
	[company] [nvarchar](100) NULL,
	[city] [nvarchar](50) NULL,
	[staffcode] [nvarchar](50) NULL,
	[avtor] [nvarchar](200) NULL DEFAULT ('images/avtor.jpg'),
	[intro] [nvarchar](max) NULL,
	[sex] [nvarchar](10) NULL,
	[issec] [int] NULL DEFAULT (0),
	[ismgr] [int] NULL DEFAULT (0),
	[isstaff] [int] NULL DEFAULT (1),
	[createdate] [datetime] NULL DEFAULT (getdate()),
	CONSTRAINT [PK_users_users] PRIMARY KEY ([uid])
)
GO
CREATE TABLE [dbo].[users_usersinroles] (
	[id] [int] IDENTITY(1,1) NOT NULL,
	[uid] [int] NULL,
	[rolename] [nvarchar](50) NULL,
	CONSTRAINT [PK_users_usersinroles] PRIMARY KEY ([id])
)
GO
CREATE TABLE [dbo].[users_dept] (
	[id] [int] IDENTITY(1,1) NOT NULL,
	[catname] [nvarchar](100) NULL,
	[orderid] [int] NULL DEFAULT (0),
	CONSTRAINT [PK_users_dept] PRIMARY KEY ([id])
)
GO
CREATE TABLE [dbo].[dd_dept] (
	[id] [int] IDENTITY(1,1) NOT NULL,
	[deptid] [int] NULL,
	[deptname] [nvarchar](100) NULL,
	CONSTRAINT [PK_dd_dept] PRIMARY KEY ([id])
)
GO
CREATE TABLE [dbo].[qywx_dept] (
	[id] [int] IDENTITY(1,1) NOT NULL,
	[deptid] [int] NULL,
	[deptname] [nvarchar](100) NULL,
	CONSTRAINT [PK_qywx_dept] PRIMARY KEY ([id])
)
GO
CREATE TABLE [dbo].[qywx_users] (
	[id] [int] IDENTITY(1,1) NOT NULL,
	[username] [nvarchar](50) NULL,
	[displayname] [nvarchar](50) NULL,
	[title] [nvarchar](100) NULL,
	[mobile] [nvarchar](50) NULL,
	[email] [nvarchar](100) NULL,
	[tel] [nvarchar](50) NULL,
	[deptid] [int] NULL,
	CONSTRAINT [PK_qywx_users] PRIMARY KEY ([id])
)
GO
CREATE VIEW [dbo].[v_proTable]
AS
SELECT c1.id AS cat1id, c1.catname AS cat1name, c2.id AS cat2id, c2.catname AS cat2name,
	p.id AS proid, p.catname AS proname, p.code, p.piece, p.price, p.spec,
	p.currentInStore AS currentinstore, p.moq, p.attach1
FROM purchase_categories p
	INNER JOIN purchase_categories c2 ON p.parentid = c2.id
	INNER JOIN purchase_categories c1 ON c2.parentid = c1.id
WHERE p.iscat = 0
GO
CREATE VIEW [dbo].[v_cat]
AS
SELECT c1.id AS cat1id, c1.catname AS cat1name, c2.id AS cat2id, c2.catname AS cat2name
FROM purchase_categories c2
	INNER JOIN purchase_categories c1 ON c2.parentid = c1.id
WHERE c1.iscat = 1 AND c2.iscat = 1 AND c1.parentid = 0
GO
CREATE VIEW [dbo].[v_cattree]
AS
SELECT c.id, c.parentid, c.catname,
	(SELECT COUNT(*) FROM purchase_categories p WHERE p.parentid = c.id AND p.iscat = 0) AS [count]
FROM purchase_categories c
WHERE c.iscat = 1
GO
CREATE VIEW [dbo].[v_orders]
AS
SELECT d.id, d.sid, d.category1id, d.category1name, d.category2id, d.category2name,
	d.category3id, d.category3name, d.number, d.spec, d.piece, d.intro, d.price, d.code,
	d.createdate, d.appuname, d.isgenorder, l.useritdept,
	c.supplycode, c.supplyname,
	s.groupname, s.contactname, s.email, s.mobile, s.fax, s.tel, s.taxrate, s.purchaseuser,
	s.invoicetype, s.payment, s.paycircle, s.incoterm
FROM purchase_sessiondetails d
	INNER JOIN purchase_session_lists l ON d.sid = l.id
	LEFT JOIN purchase_categories c ON d.category3id = c.id
	LEFT JOIN purchase_supply s ON c.supplycode = s.supplycode
GO
CREATE VIEW [dbo].[v_price]
AS
SELECT c.id, c.code, c.catname, c.supplycode, c.supplyname, c.price, c.currency, c.pricenote AS note, 1 AS isdefault
FROM purchase_categories c
WHERE c.iscat = 0 AND c.supplycode <> ''
UNION ALL
SELECT sp.id, sp.mcode, c.catname, sp.scode, sp.sname, sp.price, sp.currency, sp.note, 0
FROM purchase_supply_product sp
	LEFT JOIN purchase_categories c ON c.code = sp.mcode AND c.iscat = 0
GO
CREATE VIEW [dbo].[V_SessionDetail]
AS
SELECT l.id, d.id AS did, d.sid, d.category1name, d.category2name, d.category3id, d.category3name,
	d.product_id, d.product_name, d.code, d.spec, d.piece, d.number, d.price, d.intro,
	d.currency, d.requiredate, d.createdate,
	l.appusername, l.appdept, l.useritname, l.useritdept, l.reason
FROM purchase_sessiondetails d
	INNER JOIN purchase_session_lists l ON d.sid = l.id
GO
CREATE VIEW [dbo].[v_report_sessiondetails]
AS
SELECT l.useritdept, l.useritname, d.category3name AS cat3name, d.spec, d.number, d.price, l.createdate
FROM purchase_sessiondetails d
	INNER JOIN purchase_session_lists l ON d.sid = l.id
WHERE l.process IN (1, 3, 5)
GO
CREATE VIEW [dbo].[test_data]
AS
SELECT year(l.pi_date) * 100 + month(l.pi_date) AS id, CONVERT(nvarchar(7), l.pi_date, 120) AS months,
	CONVERT(nvarchar(7), l.pi_date, 120) + '-01' AS dates, SUM(d.number * d.price) AS value, N'入库' AS groups
FROM purchase_po_in_details d
	INNER JOIN purchase_po_in_lists l ON d.po_in_id = l.id
GROUP BY year(l.pi_date), month(l.pi_date), CONVERT(nvarchar(7), l.pi_date, 120)
UNION ALL
SELECT year(l.createdate) * 100 + month(l.createdate), CONVERT(nvarchar(7), l.createdate, 120),
	CONVERT(nvarchar(7), l.createdate, 120) + '-01', SUM(d.number * d.price), N'出库'
FROM purchase_sessiondetails d
	INNER JOIN purchase_session_lists l ON d.sid = l.id
WHERE l.isgive IN (1, 2) OR d.isfh = 1
GROUP BY year(l.createdate), month(l.createdate), CONVERT(nvarchar(7), l.createdate, 120)
GO
CREATE FUNCTION [dbo].[GetSessionDetail] (@id int)
RETURNS nvarchar(4000)
AS
BEGIN
	DECLARE @s nvarchar(4000)
	SET @s = ''
	SELECT @s = @s + isnull(product_name, '') + ' ' FROM purchase_sessiondetails WHERE sid = @id
	RETURN @s
END
GO
CREATE PROCEDURE [dbo].[sp_po_lists_num]
	@year nvarchar(10) = NULL
AS
BEGIN
	SELECT CONVERT(nvarchar(10), month(orderdate)) AS name, COUNT(*) AS value, N'订单数' AS groups
	FROM purchase_order_lists
	WHERE year(orderdate) = isnull(@year, year(getdate()))
	GROUP BY month(orderdate)
	ORDER BY month(orderdate)
END
GO
CREATE PROCEDURE [dbo].[sp_po_lists_amount]
	@year nvarchar(10) = NULL
AS
BEGIN
	SELECT CONVERT(nvarchar(10), month(purchase_order_lists.orderdate)) AS name,
		SUM(purchase_order_details.totalprice) AS value, N'订单金额' AS groups
	FROM purchase_order_lists
		INNER JOIN purchase_order_details ON purchase_order_lists.id = purchase_order_details.oid
	WHERE year(purchase_order_lists.orderdate) = isnull(@year, year(getdate()))
	GROUP BY month(purchase_order_lists.orderdate)
	ORDER BY month(purchase_order_lists.orderdate)
END
GO
INSERT INTO [dbo].[purchase_param] ([types], [paramname], [orderid]) VALUES ('unit', N'个', 1)
INSERT INTO [dbo].[purchase_param] ([types], [paramname], [orderid]) VALUES ('unit', N'件', 2)
INSERT INTO [dbo].[purchase_param] ([types], [paramname], [orderid]) VALUES ('unit', N'台', 3)
INSERT INTO [dbo].[purchase_param] ([types], [paramname], [orderid]) VALUES ('unit', N'套', 4)
INSERT INTO [dbo].[purchase_param] ([types], [paramname], [orderid]) VALUES ('unit', N'箱', 5)
INSERT INTO [dbo].[purchase_param] ([types], [paramname], [orderid]) VALUES ('unit', N'包', 6)
INSERT INTO [dbo].[purchase_param] ([types], [paramname], [orderid]) VALUES ('currency', 'RMB', 1)
INSERT INTO [dbo].[purchase_param] ([types], [paramname], [orderid]) VALUES ('currency', 'USD', 2)
INSERT INTO [dbo].[purchase_param] ([types], [paramname], [orderid]) VALUES ('currency', 'EUR', 3)
INSERT INTO [dbo].[purchase_param] ([types], [paramname], [orderid]) VALUES ('shipmethod', N'快递', 1)
INSERT INTO [dbo].[purchase_param] ([types], [paramname], [orderid]) VALUES ('shipmethod', N'物流', 2)
INSERT INTO [dbo].[purchase_param] ([types], [paramname], [orderid]) VALUES ('shipmethod', N'自提', 3)
INSERT INTO [dbo].[purchase_param] ([types], [paramname], [orderid]) VALUES ('envprotect', N'是', 1)
INSERT INTO [dbo].[purchase_param] ([types], [paramname], [orderid]) VALUES ('envprotect', N'否', 2)
INSERT INTO [dbo].[purchase_param] ([types], [paramname], [orderid]) VALUES ('incoterm', 'EXW', 1)
INSERT INTO [dbo].[purchase_param] ([types], [paramname], [orderid]) VALUES ('incoterm', 'FOB', 2)
INSERT INTO [dbo].[purchase_param] ([types], [paramname], [orderid]) VALUES ('incoterm', 'CIF', 3)
INSERT INTO [dbo].[purchase_param] ([types], [paramname], [orderid]) VALUES ('incoterm', 'DDP', 4)
INSERT INTO [dbo].[purchase_param] ([types], [paramname], [orderid]) VALUES ('paycircle', N'预付', 1)
INSERT INTO [dbo].[purchase_param] ([types], [paramname], [orderid]) VALUES ('paycircle', N'月结30天', 2)
INSERT INTO [dbo].[purchase_param] ([types], [paramname], [orderid]) VALUES ('paycircle', N'月结60天', 3)
INSERT INTO [dbo].[purchase_param] ([types], [paramname], [orderid]) VALUES ('invoicetype', N'增值税专用发票', 1)
INSERT INTO [dbo].[purchase_param] ([types], [paramname], [orderid]) VALUES ('invoicetype', N'增值税普通发票', 2)
INSERT INTO [dbo].[purchase_param] ([types], [paramname], [orderid]) VALUES ('invoicetype', N'无发票', 3)
INSERT INTO [dbo].[purchase_param] ([types], [paramname], [orderid]) VALUES ('payment', N'银行转账', 1)
INSERT INTO [dbo].[purchase_param] ([types], [paramname], [orderid]) VALUES ('payment', N'现金', 2)
INSERT INTO [dbo].[purchase_param] ([types], [paramname], [orderid]) VALUES ('payment', N'支票', 3)
INSERT INTO [dbo].[purchase_param] ([types], [paramname], [orderid]) VALUES ('in_store_company', N'本公司', 1)
GO
INSERT INTO [dbo].[users_dept] ([catname], [orderid]) VALUES (N'管理部', 1)
GO
INSERT INTO [dbo].[users_users] ([username], [password], [displayname], [email], [department], [isstaff]) VALUES ('admin', 'admin', N'管理员', 'admin@example.com', N'管理部', 1)
GO
INSERT INTO [dbo].[users_usersinroles] ([uid], [rolename]) SELECT [uid], 'administrators' FROM [dbo].[users_users] WHERE [username] = 'admin'
INSERT INTO [dbo].[users_usersinroles] ([uid], [rolename]) SELECT [uid], 'supervisor' FROM [dbo].[users_users] WHERE [username] = 'admin'
INSERT INTO [dbo].[users_usersinroles] ([uid], [rolename]) SELECT [uid], 'manager' FROM [dbo].[users_users] WHERE [username] = 'admin'
INSERT INTO [dbo].[users_usersinroles] ([uid], [rolename]) SELECT [uid], 'general manager' FROM [dbo].[users_users] WHERE [username] = 'admin'
INSERT INTO [dbo].[users_usersinroles] ([uid], [rolename]) SELECT [uid], 'admin manager' FROM [dbo].[users_users] WHERE [username] = 'admin'
INSERT INTO [dbo].[users_usersinroles] ([uid], [rolename]) SELECT [uid], 'admin operator' FROM [dbo].[users_users] WHERE [username] = 'admin'
GO
