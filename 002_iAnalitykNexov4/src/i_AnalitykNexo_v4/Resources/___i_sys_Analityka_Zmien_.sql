-- Saves an analysis: an id of -1 or 0 adds it and returns the new id, any other id updates it.
-- 'brak' as the query or condition and -1 as the owner (what the analysis tab sends when it saves
-- its layout) keep the stored values.
CREATE OR ALTER PROCEDURE [dbo].[__i-sys_Analityka_Zmien]
    @id_analityki INT OUTPUT,
    @Nazwa NVARCHAR(255),
    @Typ NVARCHAR(100),
    @Zapytanie NVARCHAR(MAX),
    @Warunek NVARCHAR(MAX),
    @UstawieniaPivotGrid NVARCHAR(MAX),
    @PivotGridSettings NVARCHAR(MAX),
    @UstawieniaWykresu NVARCHAR(MAX),
    @CzyPubliczne BIT,
    @id_wlasciciela INT,
    @UstawieniaWarunkow NVARCHAR(MAX)
AS
BEGIN
    SET NOCOUNT ON;
    IF @id_analityki IN (-1, 0)
    BEGIN
        INSERT INTO [dbo].[__welrobex_i-Analityki] ([Nazwa], [Typ], [Zapytanie], [Warunek], [UstawieniaPivotGrid], [PivotGridSettings], [UstawieniaWykresu], [CzyPubliczne], [id_wlasciciela], [UstawieniaWarunkow])
        VALUES (@Nazwa, @Typ, @Zapytanie, @Warunek, @UstawieniaPivotGrid, @PivotGridSettings, @UstawieniaWykresu, @CzyPubliczne, @id_wlasciciela, @UstawieniaWarunkow);
        SET @id_analityki = SCOPE_IDENTITY();
    END
    ELSE
        UPDATE [dbo].[__welrobex_i-Analityki]
        SET [Nazwa] = @Nazwa,
            [Typ] = @Typ,
            [Zapytanie] = CASE WHEN @Zapytanie = N'brak' THEN [Zapytanie] ELSE @Zapytanie END,
            [Warunek] = CASE WHEN @Warunek = N'brak' THEN [Warunek] ELSE @Warunek END,
            [UstawieniaPivotGrid] = @UstawieniaPivotGrid,
            [PivotGridSettings] = @PivotGridSettings,
            [UstawieniaWykresu] = @UstawieniaWykresu,
            [CzyPubliczne] = @CzyPubliczne,
            [id_wlasciciela] = CASE WHEN @id_wlasciciela = -1 THEN [id_wlasciciela] ELSE @id_wlasciciela END,
            [UstawieniaWarunkow] = @UstawieniaWarunkow
        WHERE [id_analityki] = @id_analityki;
END
GO
