-- The error log.
IF OBJECT_ID(N'[dbo].[__welrobex_Logi]', N'U') IS NULL
CREATE TABLE [dbo].[__welrobex_Logi] (
    [id_logu] INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Data] DATETIME NOT NULL DEFAULT (GETDATE()),
    [Typ] INT NOT NULL,
    [Aplikacja] NVARCHAR(255) NULL,
    [NazwaPliku] NVARCHAR(255) NULL,
    [Komunikat] NVARCHAR(MAX) NULL,
    [id_usera] INT NULL
)
GO
