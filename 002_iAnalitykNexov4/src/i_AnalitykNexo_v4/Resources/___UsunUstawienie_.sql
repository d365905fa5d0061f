CREATE OR ALTER PROCEDURE [dbo].[__UsunUstawienie]
    @id_usera INT,
    @Aplikacja NVARCHAR(255),
    @Nazwa NVARCHAR(255)
AS
    DELETE FROM [dbo].[__welrobex_Ustawienia]
    WHERE [id_usera] = @id_usera AND [Aplikacja] = @Aplikacja AND [Nazwa] = @Nazwa
GO
