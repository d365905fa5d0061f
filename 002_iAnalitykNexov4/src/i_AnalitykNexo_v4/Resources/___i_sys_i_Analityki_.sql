-- The saved analyses: one row per tab.
IF OBJECT_ID(N'[dbo].[__welrobex_i-Analityki]', N'U') IS NULL
CREATE TABLE [dbo].[__welrobex_i-Analityki] (
    [id_analityki] INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Nazwa] NVARCHAR(255) NOT NULL,
    [Typ] NVARCHAR(100) NOT NULL,
    [Zapytanie] NVARCHAR(MAX) NULL,
    [Warunek] NVARCHAR(MAX) NULL,
    [UstawieniaPivotGrid] NVARCHAR(MAX) NULL,
    [PivotGridSettings] NVARCHAR(MAX) NULL,
    [UstawieniaWykresu] NVARCHAR(MAX) NULL,
    [CzyPubliczne] BIT NOT NULL DEFAULT (0),
    [id_wlasciciela] INT NOT NULL,
    [UstawieniaWarunkow] NVARCHAR(MAX) NULL
)
GO
