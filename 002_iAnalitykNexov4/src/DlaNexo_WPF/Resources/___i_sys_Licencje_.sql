-- The program's licence: one row per client (NIP) and program.
IF OBJECT_ID(N'[dbo].[__welrobex_Licencje]', N'U') IS NULL
CREATE TABLE [dbo].[__welrobex_Licencje] (
    [NIP] NVARCHAR(20) NOT NULL,
    [Program] NVARCHAR(100) NOT NULL,
    [Wersja] NVARCHAR(50) NULL,
    [CzyDemo] BIT NOT NULL,
    [Licencja] NVARCHAR(MAX) NULL,
    [DataWaznosci] DATETIME NOT NULL,
    [IleStanowisk] INT NOT NULL,
    [NrLicencji] NVARCHAR(100) NULL,
    [Dystrybutor] NVARCHAR(MAX) NULL,
    [WersjaLicencji] INT NOT NULL,
    PRIMARY KEY ([NIP], [Program])
)
GO
