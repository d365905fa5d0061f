-- Every setting that a user keeps for an application, as rows.
CREATE OR ALTER PROCEDURE [dbo].[__DajUstawienieDla]
    @id_usera INT,
    @Aplikacja NVARCHAR(255)
AS
    SELECT [Nazwa], [Wartosc] FROM [dbo].[__welrobex_Ustawienia]
    WHERE [id_usera] = @id_usera AND [Aplikacja] = @Aplikacja
GO
