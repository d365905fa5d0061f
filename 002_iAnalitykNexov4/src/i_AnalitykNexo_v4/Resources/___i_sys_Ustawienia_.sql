-- Per-user settings: one value per user, application and name.
IF OBJECT_ID(N'[dbo].[__welrobex_Ustawienia]', N'U') IS NULL
CREATE TABLE [dbo].[__welrobex_Ustawienia] (
    [id_usera] INT NOT NULL,
    [Aplikacja] NVARCHAR(255) NOT NULL,
    [Nazwa] NVARCHAR(255) NOT NULL,
    [Wartosc] NVARCHAR(MAX) NULL,
    PRIMARY KEY ([id_usera], [Aplikacja], [Nazwa])
)
GO
