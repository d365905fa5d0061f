CREATE OR ALTER PROCEDURE [dbo].[__ZapiszUstawienie]
    @id_usera INT,
    @Aplikacja NVARCHAR(255),
    @Nazwa NVARCHAR(255),
    @Wartosc NVARCHAR(MAX)
AS
BEGIN
    UPDATE [dbo].[__welrobex_Ustawienia] SET [Wartosc] = @Wartosc
    WHERE [id_usera] = @id_usera AND [Aplikacja] = @Aplikacja AND [Nazwa] = @Nazwa;
    IF @@ROWCOUNT = 0
        INSERT INTO [dbo].[__welrobex_Ustawienia] ([id_usera], [Aplikacja], [Nazwa], [Wartosc])
        VALUES (@id_usera, @Aplikacja, @Nazwa, @Wartosc);
END
GO
