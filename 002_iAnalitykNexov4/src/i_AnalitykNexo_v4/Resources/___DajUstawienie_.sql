CREATE OR ALTER PROCEDURE [dbo].[__DajUstawienie]
    @id_usera INT,
    @Aplikacja NVARCHAR(255),
    @Nazwa NVARCHAR(255),
    @Wartosc NVARCHAR(MAX) OUTPUT
AS
    SET @Wartosc = (SELECT [Wartosc] FROM [dbo].[__welrobex_Ustawienia]
                    WHERE [id_usera] = @id_usera AND [Aplikacja] = @Aplikacja AND [Nazwa] = @Nazwa)
GO
