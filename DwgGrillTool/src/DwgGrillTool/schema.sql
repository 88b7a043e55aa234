-- Tables written by the database export (DwgTool.2.cs: InsertProductElementInfoToSuperWinner,
-- DeleteTableXML_Material) and the component catalogue it matches types against.
CREATE TABLE LSP_T_ProjectProductXml (
    ProductID int IDENTITY(1,1) PRIMARY KEY,
    ProjectID int,
    ClassName nvarchar(100),
    CabinetCode nvarchar(200),
    ProductType nvarchar(100),
    ProductName nvarchar(200),
    PeriodName nvarchar(100),
    ProductCount int,
    ProductDwg1 nvarchar(200),
    ProductDwg2 nvarchar(200),
    DrawerCount int,
    ProductSize nvarchar(100),
    ClassID int
);

CREATE TABLE LSP_T_ProjectElementXml (
    ProductID int,
    ProjectID int,
    ClassName nvarchar(100),
    Macth nvarchar(10),
    ProjectCount int,
    ClassID int,
    FactoryName nvarchar(200),
    ElementName nvarchar(200),
    Type nvarchar(400),
    PublishPrice decimal(18,2),
    CalculatePrice decimal(18,2),
    BuyPrice decimal(18,2),
    UnitName nvarchar(50),
    UserPrice decimal(18,2),
    PeriodName nvarchar(100),
    Class_ID int
);

CREATE TABLE LSP_T_ElementInfo (
    FactoryName nvarchar(200),
    ElementName nvarchar(200),
    Type nvarchar(400)
);
