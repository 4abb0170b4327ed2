-- Tables of Telerik.Localization.Data.SqlClient.LocalizationProvider (SQL Server and SQLite).

CREATE TABLE LocalizedItems (
    Application NVARCHAR(256) NOT NULL,
    ItemID CHAR(36) NOT NULL,
    Culture NVARCHAR(20) NOT NULL,
    PRIMARY KEY (Application, ItemID, Culture)
);

CREATE TABLE LocalizedData (
    Application NVARCHAR(256) NOT NULL,
    ItemID CHAR(36) NOT NULL,
    Culture NVARCHAR(20) NOT NULL,
    DataKey NVARCHAR(256) NOT NULL,
    DataValue NVARCHAR(4000) NULL
);

CREATE TABLE LocalizationVariables (
    Application NVARCHAR(256) NOT NULL,
    Name NVARCHAR(256) NOT NULL,
    Value NVARCHAR(4000) NULL,
    PRIMARY KEY (Application, Name)
);
