-- The shop database (SQLite, through the OLE DB stand-in in stubs/OleDb). Column types are chosen
-- so that the provider returns what the pages read: INT -> Int32, DECIMAL -> Decimal,
-- BIT -> Boolean, DATETIME -> DateTime, VARCHAR/TEXT -> String.
-- Text columns compare without regard to case (COLLATE NOCASE), as Access does.

-- settings, members, administrators
CREATE TABLE Config (
  ConfigID INTEGER PRIMARY KEY, SiteName VARCHAR(100) COLLATE NOCASE DEFAULT '', SiteUrl VARCHAR(200) COLLATE NOCASE DEFAULT '',
  CompanyName VARCHAR(100) COLLATE NOCASE DEFAULT '', Linkman VARCHAR(50) COLLATE NOCASE DEFAULT '', Phone VARCHAR(50) COLLATE NOCASE DEFAULT '',
  Mobile VARCHAR(50) COLLATE NOCASE DEFAULT '', Email VARCHAR(100) COLLATE NOCASE DEFAULT '', Postalcode VARCHAR(20) COLLATE NOCASE DEFAULT '',
  Address VARCHAR(200) COLLATE NOCASE DEFAULT '', SiteLogo TEXT COLLATE NOCASE DEFAULT '', SiteTitle VARCHAR(200) COLLATE NOCASE DEFAULT '',
  MetaDescription TEXT COLLATE NOCASE DEFAULT '', MetaKeywords TEXT COLLATE NOCASE DEFAULT '', Copyright TEXT COLLATE NOCASE DEFAULT '',
  SmtpServer VARCHAR(100) COLLATE NOCASE DEFAULT '', SmtpAccount VARCHAR(100) COLLATE NOCASE DEFAULT '', SmtpPassword VARCHAR(100) COLLATE NOCASE DEFAULT '',
  SmtpMailbox VARCHAR(100) COLLATE NOCASE DEFAULT '', SmtpPort VARCHAR(10) COLLATE NOCASE DEFAULT '25', SmtpValidate BIT DEFAULT 0,
  MarkUnit INT DEFAULT 1, ShopStop BIT DEFAULT 0, ShopStopWords TEXT COLLATE NOCASE DEFAULT '', UseCache BIT DEFAULT 0,
  CacheTime INT DEFAULT 60, LinkAllowApply BIT DEFAULT 1, LinkLogoWidth INT DEFAULT 88, LinkLogoHeight INT DEFAULT 31,
  ProductPageSize INT DEFAULT 12, BulletinSizeInIndex INT DEFAULT 5, NewProductSizeInIndex INT DEFAULT 8,
  HotProductSizeInIndex INT DEFAULT 8, CommendProductSizeInIndex INT DEFAULT 8, DiscountProductSizeInIndex INT DEFAULT 8,
  Language VARCHAR(20) COLLATE NOCASE DEFAULT 'zh-cn', TemplateFolder VARCHAR(50) COLLATE NOCASE DEFAULT 'default', DefaultHeadAD TEXT COLLATE NOCASE DEFAULT '',
  StorageAlert INT DEFAULT 1, Settings TEXT COLLATE NOCASE DEFAULT '0||||', html VARCHAR(10) COLLATE NOCASE DEFAULT '', Path VARCHAR(100) COLLATE NOCASE DEFAULT '',
  AliPayOpen BIT DEFAULT 0, AliPayButtonImage VARCHAR(100) COLLATE NOCASE DEFAULT '',
  OrderNumberRule VARCHAR(100) COLLATE NOCASE DEFAULT '{Area}{Time}{Number}|yymmdd|6'
);
INSERT INTO Config (ConfigID, SiteName, SiteUrl, SiteTitle, TemplateFolder, Path, html, Language)
  VALUES (1, 'MeltaRo Shop', 'http://127.0.0.1/', 'MeltaRo Shop', 'default', '', '', 'zh-cn');

CREATE TABLE Templates (TemplateID INTEGER PRIMARY KEY, Name VARCHAR(50) COLLATE NOCASE, Folder VARCHAR(50) COLLATE NOCASE);
INSERT INTO Templates (Name, Folder) VALUES ('default', 'default');

CREATE TABLE Members (
  MemberID INTEGER PRIMARY KEY, Name VARCHAR(50) COLLATE NOCASE, Password VARCHAR(50) COLLATE NOCASE, Email VARCHAR(100) COLLATE NOCASE DEFAULT '',
  HideEmail BIT DEFAULT 1, GroupId VARCHAR(10) COLLATE NOCASE DEFAULT '0', Remarks TEXT COLLATE NOCASE DEFAULT '', AddDate DATETIME,
  QQ VARCHAR(50) COLLATE NOCASE DEFAULT '', ICQ VARCHAR(50) COLLATE NOCASE DEFAULT '', MSN VARCHAR(100) COLLATE NOCASE DEFAULT '', Question VARCHAR(100) COLLATE NOCASE DEFAULT '',
  Answer VARCHAR(100) COLLATE NOCASE DEFAULT '', Sex BIT DEFAULT 1, Birthday DATETIME, Realname VARCHAR(50) COLLATE NOCASE DEFAULT '',
  LastLog DATETIME, LogTimes INT DEFAULT 0, Photo VARCHAR(100) COLLATE NOCASE DEFAULT 'nophoto.gif', Introduction TEXT COLLATE NOCASE DEFAULT '',
  AdvancePayment DECIMAL DEFAULT 0, Score INT DEFAULT 0, Status INT DEFAULT 1
);
-- the first administrator: admin / admin (the password stored as MD5Encrypt("admin", 16))
INSERT INTO Members (MemberID, Name, Password, Email, AddDate, Birthday, LastLog, Realname)
  VALUES (1, 'admin', '7a57a5a743894a0e', 'admin@localhost', '2026-01-01 00:00:00', '2026-01-01 00:00:00', '2026-01-01 00:00:00', 'admin');

CREATE TABLE Admins (AdminID INTEGER PRIMARY KEY, MemberID INT, Flag INT DEFAULT 1, Power TEXT COLLATE NOCASE DEFAULT '');
INSERT INTO Admins (AdminID, MemberID, Flag, Power) VALUES (1, 1, 3,
  'OrderManage|OrderNumberRule|OrderReview|ProductField|ProductCategory|ProductManage|ProductAdd|Manager|MemberManage|MemberGroup|AdvancePayment|Currency|Payment|Shipping|ShippingArea|ShippingPrice|Bulletin|HelpCategory|Help|ArticleCategory|Article|SystemConfig|SystemBackup|Template|UploadFile|Cache|Link|AD|Publication|ProductReview|GuestReview|Email|Poll|VisitStat|SaleStat|IP|');

-- articles, announcements (category 1) and help pages; categories by Type (1 announcements, 3 articles, 4 help)
CREATE TABLE ArticleCategory (
  ArticleCategoryID INTEGER PRIMARY KEY, CategoryName VARCHAR(100) COLLATE NOCASE, Type INT, Url VARCHAR(200) COLLATE NOCASE DEFAULT '',
  NewWindow BIT DEFAULT 0, Readme TEXT COLLATE NOCASE DEFAULT '', CategoryAD TEXT COLLATE NOCASE DEFAULT '', Number INT DEFAULT 0,
  Sort INT DEFAULT 0, InNav INT DEFAULT 1
);
INSERT INTO ArticleCategory (ArticleCategoryID, CategoryName, Type, Sort) VALUES (1, 'Bulletin', 1, 1);
CREATE TABLE Articles (ArticleID INTEGER PRIMARY KEY, Title VARCHAR(200) COLLATE NOCASE, Content TEXT COLLATE NOCASE DEFAULT '', ArticleCategoryID INT, AddTime DATETIME);

CREATE TABLE News (
  ArticleID INTEGER PRIMARY KEY, Title VARCHAR(200) COLLATE NOCASE, Content TEXT COLLATE NOCASE DEFAULT '', CategoryID INT DEFAULT 0,
  ClassID INT DEFAULT 0, CategoryName VARCHAR(100) COLLATE NOCASE DEFAULT '', images VARCHAR(200) COLLATE NOCASE DEFAULT '', AddTime DATETIME,
  Writer VARCHAR(50) COLLATE NOCASE DEFAULT '', ArticleFrom VARCHAR(100) COLLATE NOCASE DEFAULT '', Hits INT DEFAULT 0, Keys VARCHAR(200) COLLATE NOCASE DEFAULT '',
  IsPass BIT DEFAULT 1, IsDelete BIT DEFAULT 0, IsTop BIT DEFAULT 0, IsActive BIT DEFAULT 1, Editor VARCHAR(50) COLLATE NOCASE DEFAULT '',
  IsBest BIT DEFAULT 0, IsComment BIT DEFAULT 1, Sort INT DEFAULT 0
);

CREATE TABLE AD (
  ADID INTEGER PRIMARY KEY, Name VARCHAR(100) COLLATE NOCASE, Content TEXT COLLATE NOCASE DEFAULT '', ADWidth INT DEFAULT 0, ADHight INT DEFAULT 0,
  ADTop INT DEFAULT 0, ADLeft INT DEFAULT 0, IsOpen BIT DEFAULT 0, AdType INT DEFAULT 1
);
INSERT INTO AD (ADID, Name, AdType) VALUES (1, 'Top advertisement', 1);
INSERT INTO AD (ADID, Name, AdType) VALUES (2, 'Banner advertisement', 1);
INSERT INTO AD (ADID, Name, AdType, ADWidth, ADHight) VALUES (3, 'Floating advertisement', 1, 100, 100);

-- products
CREATE TABLE Products (
  ProductID INTEGER PRIMARY KEY, Name VARCHAR(200) COLLATE NOCASE, CategoryIDs VARCHAR(200) COLLATE NOCASE DEFAULT '', ProductNo VARCHAR(50) COLLATE NOCASE DEFAULT '',
  Brand VARCHAR(100) COLLATE NOCASE DEFAULT '', CustomFieldValues TEXT COLLATE NOCASE DEFAULT '', ShortDesc TEXT COLLATE NOCASE DEFAULT '', Unit VARCHAR(20) COLLATE NOCASE DEFAULT '',
  Weight DECIMAL DEFAULT 0, MarketPrice DECIMAL DEFAULT 0, MemberPrice DECIMAL DEFAULT 0, Score INT DEFAULT 0,
  ThumbnailImg VARCHAR(200) COLLATE NOCASE DEFAULT 'nopic.gif', ProductImg VARCHAR(200) COLLATE NOCASE DEFAULT 'nopic.gif', Description TEXT COLLATE NOCASE DEFAULT '',
  Storage INT DEFAULT 0, MiniNum INT DEFAULT -1, IsForSale BIT DEFAULT 1, IsCommend BIT DEFAULT 0, IsHot BIT DEFAULT 0,
  IsSpecialOffer BIT DEFAULT 0, AddTime DATETIME, UpdateTime DATETIME, Status INT DEFAULT 1, IsVirtual BIT DEFAULT 0, CanReview BIT DEFAULT 1,
  IsDiscount BIT DEFAULT 0, RelatedProductIDs TEXT COLLATE NOCASE DEFAULT '', RelatedImgs TEXT COLLATE NOCASE DEFAULT '', Min INT DEFAULT 1, Sort INT DEFAULT 0
);
CREATE TABLE CatProduct (CatProductID INTEGER PRIMARY KEY, CategoryID INT, ProductID INT);
CREATE TABLE ShoppingCart (CartItemID INTEGER PRIMARY KEY, CartID VARCHAR(50) COLLATE NOCASE, ProductID INT, Quantity INT DEFAULT 1, AddTime DATETIME);
CREATE TABLE Favorites (FavoriteID INTEGER PRIMARY KEY, MemberID INT, ProductID INT, AddTime DATETIME);
CREATE TABLE Currency (CurrencyID INTEGER PRIMARY KEY, Name VARCHAR(50) COLLATE NOCASE, Code VARCHAR(10) COLLATE NOCASE, Sign VARCHAR(10) COLLATE NOCASE, Rate DECIMAL DEFAULT 1, IsDefault BIT DEFAULT 0);
INSERT INTO Currency (Name, Code, Sign, Rate, IsDefault) VALUES ('人民币', 'CNY', '￥', 1, 1);
CREATE TABLE Shipping (ShippingID INTEGER PRIMARY KEY, Name VARCHAR(100) COLLATE NOCASE, Price VARCHAR(200) COLLATE NOCASE DEFAULT '0', Description TEXT COLLATE NOCASE DEFAULT '');

-- products
-- the product category tree: Sort is the place among siblings, ChildIDs the category and those below it
CREATE TABLE Category (
  CategoryID INTEGER PRIMARY KEY, Name VARCHAR(100) COLLATE NOCASE, CustomField VARCHAR(200) COLLATE NOCASE DEFAULT '', ParentID INT DEFAULT 0,
  Sort INT DEFAULT 0, ChildIDs TEXT COLLATE NOCASE DEFAULT '', ProductPageSize INT DEFAULT 12, InBar BIT DEFAULT 0, InNav BIT DEFAULT 1,
  IsShow BIT DEFAULT 1, IsActive BIT DEFAULT 1, Enabled BIT DEFAULT 1, Deleted INT DEFAULT 0, Url VARCHAR(200) COLLATE NOCASE DEFAULT '',
  ImgMouseout VARCHAR(200) COLLATE NOCASE DEFAULT '', ImgMouseover VARCHAR(200) COLLATE NOCASE DEFAULT '', Logo TEXT COLLATE NOCASE DEFAULT '', ProductAd TEXT COLLATE NOCASE DEFAULT '',
  HeadAd TEXT COLLATE NOCASE DEFAULT '', AddTime DATETIME, UpdateTime DATETIME
);
-- custom fields that categories give their products; FieldValues are the ','-joined choices
CREATE TABLE ProductFields (ProductFieldID INTEGER PRIMARY KEY, FieldName VARCHAR(50) COLLATE NOCASE, FieldValues TEXT COLLATE NOCASE DEFAULT '');
INSERT INTO ProductFields (FieldName, FieldValues) VALUES ('Colour', 'Red,Blue,Green');
INSERT INTO ProductFields (FieldName, FieldValues) VALUES ('Size', 'S,M,L,XL');
-- a product's appendix items; ProductID 0 with a cart ID while the product is being added
CREATE TABLE ProductCustomField (ItemID INTEGER PRIMARY KEY, ProductID INT DEFAULT 0, CartID VARCHAR(50) COLLATE NOCASE DEFAULT '', Name VARCHAR(100) COLLATE NOCASE DEFAULT '', Value TEXT COLLATE NOCASE DEFAULT '');
-- the software catalogue
CREATE TABLE SoftCategory (CategoryID INTEGER PRIMARY KEY, CategoryName VARCHAR(100) COLLATE NOCASE, ParentID INT DEFAULT 0, Sort INT DEFAULT 0);
INSERT INTO SoftCategory (CategoryID, CategoryName, ParentID, Sort) VALUES (1, 'Tools', 0, 1);
INSERT INTO SoftCategory (CategoryID, CategoryName, ParentID, Sort) VALUES (2, 'Drivers', 0, 2);
INSERT INTO SoftCategory (CategoryID, CategoryName, ParentID, Sort) VALUES (3, 'Printer drivers', 2, 1);
CREATE TABLE SoftInfo (
  SoftID INTEGER PRIMARY KEY, SoftName VARCHAR(200) COLLATE NOCASE, Version VARCHAR(50) COLLATE NOCASE DEFAULT '', CategoryID INT DEFAULT 0,
  DownloadUrl VARCHAR(200) COLLATE NOCASE DEFAULT '', IsCommend BIT DEFAULT 0, AddTime DATETIME
);
INSERT INTO SoftInfo (SoftName, Version, CategoryID, IsCommend, AddTime) VALUES ('Shop price list tool', '1.0', 1, 1, '2026-01-01 00:00:00');
INSERT INTO SoftInfo (SoftName, Version, CategoryID, IsCommend, AddTime) VALUES ('Label printer driver', '2.3', 3, 0, '2026-01-01 00:00:00');

-- members
-- member groups (Members.GroupId names one; '0' is the ordinary members); Discount is the share of the price paid, in per cent
CREATE TABLE MemberGroups (GroupID INTEGER PRIMARY KEY, GroupName VARCHAR(50) COLLATE NOCASE, Discount VARCHAR(20) COLLATE NOCASE DEFAULT '100');
-- deposits recorded for members; DoPeople is who recorded it
CREATE TABLE AdvancePayments (
  PaymentID INTEGER PRIMARY KEY, MemberID INT, AdvancePayment DECIMAL DEFAULT 0, Remark TEXT COLLATE NOCASE DEFAULT '',
  DoPeople VARCHAR(50) COLLATE NOCASE DEFAULT '', AddTime DATETIME
);

-- shipping
-- shipping areas in two levels (ParentID 0: top level), and each method's formula per area
CREATE TABLE ShippingArea (ShippingAreaID INTEGER PRIMARY KEY, Name VARCHAR(100) COLLATE NOCASE, Code VARCHAR(50) COLLATE NOCASE DEFAULT '', ParentID INT DEFAULT 0, Description TEXT COLLATE NOCASE DEFAULT '');
CREATE TABLE ShippingPrice (ShippingPriceID INTEGER PRIMARY KEY, ShippingAreaID INT, ShippingID INT, Expression VARCHAR(200) COLLATE NOCASE DEFAULT '');

-- orders and payment
-- orders (PaymentType is the PaymentID; PayStatus 0 unpaid, 2 paid; Memo the payment log), their items
-- and each item's chosen options
CREATE TABLE Orders (
  OrderID INTEGER PRIMARY KEY, OrderNo VARCHAR(50) COLLATE NOCASE, MemberID INT DEFAULT 0, BuyerName VARCHAR(50) COLLATE NOCASE DEFAULT '',
  BuyerAddress VARCHAR(200) COLLATE NOCASE DEFAULT '', BuyerPostalcode VARCHAR(20) COLLATE NOCASE DEFAULT '', BuyerPhone VARCHAR(50) COLLATE NOCASE DEFAULT '',
  BuyerEmail VARCHAR(100) COLLATE NOCASE DEFAULT '', ShippingID INT DEFAULT 0, PaymentType INT DEFAULT 0,
  TotalPrice DECIMAL DEFAULT 0, AdvancePayment DECIMAL DEFAULT 0, IsConfirmed BIT DEFAULT 0, PayStatus INT DEFAULT 0,
  ShippingStatus INT DEFAULT 0, IsFinished BIT DEFAULT 0, IsCancelled BIT DEFAULT 0, OrderDate DATETIME, Memo TEXT COLLATE NOCASE DEFAULT ''
);
CREATE TABLE OrderProducts (
  OrderProductID INTEGER PRIMARY KEY, OrderID INT, ProductID INT DEFAULT 0, ProductName VARCHAR(200) COLLATE NOCASE DEFAULT '',
  Price DECIMAL DEFAULT 0, Quantity INT DEFAULT 1, IsDiscount INT DEFAULT 0
);
CREATE TABLE OrderProductItems (
  OrderProductItemID INTEGER PRIMARY KEY, OrderProductID INT, OrderID INT, FieldName VARCHAR(100) COLLATE NOCASE DEFAULT '',
  ItemName VARCHAR(100) COLLATE NOCASE DEFAULT '', AddPrice DECIMAL DEFAULT 0
);
CREATE TABLE OrderReviews (
  OrderReviewID INTEGER PRIMARY KEY, OrderID INT, MemberID INT, Body TEXT COLLATE NOCASE DEFAULT '', Reply TEXT COLLATE NOCASE DEFAULT '', AddTime DATETIME
);
-- payment methods (InterfaceID 1 cash on delivery ... 7 99bill; Status 1 in use)
CREATE TABLE Payment (
  PaymentID INTEGER PRIMARY KEY, Name VARCHAR(100) COLLATE NOCASE, InterfaceID INT, UserID VARCHAR(100) COLLATE NOCASE DEFAULT '',
  PrivateKey VARCHAR(200) COLLATE NOCASE DEFAULT '', SupportCoins VARCHAR(100) COLLATE NOCASE DEFAULT '', Description TEXT COLLATE NOCASE DEFAULT '', Status INT DEFAULT 1
);
INSERT INTO Payment (Name, InterfaceID, SupportCoins, Description) VALUES ('Cash on delivery', 1, 'CNY', 'Pay when the goods arrive');

-- news, articles, help
-- news categories, a tree: ParentID 0 is the top level, Depth the level, Sort the order among siblings
CREATE TABLE NewsCategory (
  CategoryID INTEGER PRIMARY KEY, CategoryName VARCHAR(100) COLLATE NOCASE, ParentID INT DEFAULT 0, Depth INT DEFAULT 0,
  Sort INT DEFAULT 0, IsActive BIT DEFAULT 1, Readme TEXT COLLATE NOCASE DEFAULT ''
);
INSERT INTO NewsCategory (CategoryID, CategoryName, Sort) VALUES (1, 'Shop news', 1);

-- bulletins, company information, links, polls, advertisements
-- company information pages and their categories (Sort and InNav take the pages' trailing 1, 1)
CREATE TABLE CompanyInfoCat (CompanyInfoCatID INTEGER PRIMARY KEY, CategoryName VARCHAR(100) COLLATE NOCASE, Sort INT DEFAULT 1, InNav INT DEFAULT 1);
CREATE TABLE CompanyInfo (
  CompanyInfoID INTEGER PRIMARY KEY, InfoTitle VARCHAR(200) COLLATE NOCASE, InfoContent TEXT COLLATE NOCASE DEFAULT '', CompanyInfoCatID INT,
  Sort INT DEFAULT 1, InNav INT DEFAULT 1
);
-- friend links: Passed 0 awaits approval; Sort orders them (smallest first)
CREATE TABLE Link (
  LinkID INTEGER PRIMARY KEY, Name VARCHAR(100) COLLATE NOCASE, Url VARCHAR(200) COLLATE NOCASE DEFAULT '', Remark TEXT COLLATE NOCASE DEFAULT '', Logo VARCHAR(200) COLLATE NOCASE DEFAULT '',
  AddTime DATETIME, Sort INT DEFAULT 0, Home BIT DEFAULT 0, Passed BIT DEFAULT 0
);
-- polls: Items separated by a carriage return, VoteResult the votes of each item ("0,0,0")
CREATE TABLE Poll (
  PollID INTEGER PRIMARY KEY, Title VARCHAR(200) COLLATE NOCASE, Items TEXT COLLATE NOCASE DEFAULT '', VoteResult TEXT COLLATE NOCASE DEFAULT '',
  Multiple BIT DEFAULT 0, inIndex BIT DEFAULT 0
);

-- site administration
-- mail templates, one row per Type (1 registration, 2 password, 3 order, 4 stock warning, 5 feedback)
CREATE TABLE Email (EmailID INTEGER PRIMARY KEY, Type INT, Content TEXT COLLATE NOCASE DEFAULT '');
INSERT INTO Email (Type, Content) VALUES (5, 'Your message: [Review]<br>Our reply: [Reply]');
-- the IP block list
CREATE TABLE FiltrateIP (FiltrateIPID INTEGER PRIMARY KEY, IP VARCHAR(50) COLLATE NOCASE, AddTime DATETIME);
-- product reviews and guestbook entries (ProductID 0); Status 1 = approved; MemberID 0 = anonymous
CREATE TABLE Reviews (
  ReviewID INTEGER PRIMARY KEY, ProductID INT DEFAULT 0, MemberID INT DEFAULT 0, Email VARCHAR(100) COLLATE NOCASE DEFAULT '',
  Body TEXT COLLATE NOCASE DEFAULT '', Reply TEXT COLLATE NOCASE DEFAULT '', Score INT DEFAULT 0, Status INT DEFAULT 0, AddTime DATETIME
);
