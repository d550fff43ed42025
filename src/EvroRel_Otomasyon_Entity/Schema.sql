CREATE TABLE NotificationRapor (
    Id INT NOT NULL PRIMARY KEY,
    SorguAdi NVARCHAR(MAX) NULL,
    Sorgu NVARCHAR(MAX) NULL,
    Sorgu2 NVARCHAR(MAX) NULL,
    Sorgu3 NVARCHAR(MAX) NULL,
    ReportTuru INT NOT NULL,
    DataMember BIT NULL,
    ReporDesingLayout VARBINARY(MAX) NULL
);

CREATE TABLE NotificationRaporParametre (
    Id INT NOT NULL PRIMARY KEY,
    SorguRaporId INT NOT NULL,
    Name NVARCHAR(MAX) NULL,
    Caption NVARCHAR(MAX) NULL,
    Type NVARCHAR(MAX) NULL,
    Deger NVARCHAR(MAX) NULL
);
