-- What the analysis library's settings helper calls (run at every start): the per-user settings procedures of the
-- [i-Kontrola] schema, kept in the program's settings table, and the analysis profiles: a table keyed by the profile id
-- with the selected fields, the pivot layout and the chart settings, and their defaults (the value first saved).
IF SCHEMA_ID(N'i-Kontrola') IS NULL
    EXEC (N'CREATE SCHEMA [i-Kontrola]')
GO
CREATE OR ALTER PROCEDURE [i-Kontrola].[__ZapiszUstawienie]
    @id_usera INT, @Aplikacja NVARCHAR(255), @Nazwa NVARCHAR(255), @Wartosc NVARCHAR(MAX)
AS
    EXEC [dbo].[__ZapiszUstawienie] @id_usera, @Aplikacja, @Nazwa, @Wartosc
GO
CREATE OR ALTER PROCEDURE [i-Kontrola].[__DajUstawienie]
    @id_usera INT, @Aplikacja NVARCHAR(255), @Nazwa NVARCHAR(255), @Wartosc NVARCHAR(MAX) OUTPUT
AS
    EXEC [dbo].[__DajUstawienie] @id_usera, @Aplikacja, @Nazwa, @Wartosc OUTPUT
GO
CREATE OR ALTER PROCEDURE [i-Kontrola].[__UsunUstawienie]
    @id_usera INT, @Aplikacja NVARCHAR(255), @Nazwa NVARCHAR(255)
AS
    EXEC [dbo].[__UsunUstawienie] @id_usera, @Aplikacja, @Nazwa
GO
IF OBJECT_ID(N'[dbo].[__i-sys_Analityk_Profile]', N'U') IS NULL
CREATE TABLE [dbo].[__i-sys_Analityk_Profile] (
    [id_profilu] INT NOT NULL PRIMARY KEY,
    [WybranePolaPivotGrid] NVARCHAR(MAX) NULL,
    [UstawieniaPivotGrid] NVARCHAR(MAX) NULL,
    [UstawieniaWykresu] NVARCHAR(MAX) NULL,
    [WybranePolaPivotGridDomyslne] NVARCHAR(MAX) NULL,
    [UstawieniaDomyslnePivotGrid] NVARCHAR(MAX) NULL,
    [UstawieniaDomyslneWykresu] NVARCHAR(MAX) NULL
)
GO
CREATE OR ALTER PROCEDURE [dbo].[__i-sys_Analityk_Profile_ZmienUstawieniaPol]
    @id_profilu INT, @WybranePolaPivotGrid NVARCHAR(MAX)
AS
BEGIN
    IF NOT EXISTS (SELECT 1 FROM [dbo].[__i-sys_Analityk_Profile] WHERE [id_profilu] = @id_profilu)
        INSERT INTO [dbo].[__i-sys_Analityk_Profile] ([id_profilu]) VALUES (@id_profilu);
    UPDATE [dbo].[__i-sys_Analityk_Profile] SET [WybranePolaPivotGrid] = @WybranePolaPivotGrid, [WybranePolaPivotGridDomyslne] = ISNULL([WybranePolaPivotGridDomyslne], @WybranePolaPivotGrid)
    WHERE [id_profilu] = @id_profilu;
END
GO
CREATE OR ALTER PROCEDURE [dbo].[__i-sys_Analityk_Profile_ZmienUstawieniaPivotGrid]
    @id_profilu INT, @UstawieniaPivotGrid NVARCHAR(MAX)
AS
BEGIN
    IF NOT EXISTS (SELECT 1 FROM [dbo].[__i-sys_Analityk_Profile] WHERE [id_profilu] = @id_profilu)
        INSERT INTO [dbo].[__i-sys_Analityk_Profile] ([id_profilu]) VALUES (@id_profilu);
    UPDATE [dbo].[__i-sys_Analityk_Profile] SET [UstawieniaPivotGrid] = @UstawieniaPivotGrid, [UstawieniaDomyslnePivotGrid] = ISNULL([UstawieniaDomyslnePivotGrid], @UstawieniaPivotGrid)
    WHERE [id_profilu] = @id_profilu;
END
GO
CREATE OR ALTER PROCEDURE [dbo].[__i-sys_Analityk_Profile_ZmienUstawieniaWykresu]
    @id_profilu INT, @UstawieniaWykresu NVARCHAR(MAX)
AS
BEGIN
    IF NOT EXISTS (SELECT 1 FROM [dbo].[__i-sys_Analityk_Profile] WHERE [id_profilu] = @id_profilu)
        INSERT INTO [dbo].[__i-sys_Analityk_Profile] ([id_profilu]) VALUES (@id_profilu);
    UPDATE [dbo].[__i-sys_Analityk_Profile] SET [UstawieniaWykresu] = @UstawieniaWykresu, [UstawieniaDomyslneWykresu] = ISNULL([UstawieniaDomyslneWykresu], @UstawieniaWykresu)
    WHERE [id_profilu] = @id_profilu;
END
GO
CREATE OR ALTER PROCEDURE [dbo].[__i-sys_Analityk_Profile_DajUstawieniePola]
    @id_profilu INT, @WybranePolaPivotGrid NVARCHAR(MAX) OUTPUT
AS
    SET @WybranePolaPivotGrid = (SELECT [WybranePolaPivotGrid] FROM [dbo].[__i-sys_Analityk_Profile] WHERE [id_profilu] = @id_profilu)
GO
CREATE OR ALTER PROCEDURE [dbo].[__i-sys_Analityk_Profile_DajUstawieniePivotGrid]
    @id_profilu INT, @UstawieniaPivotGrid NVARCHAR(MAX) OUTPUT
AS
    SET @UstawieniaPivotGrid = (SELECT [UstawieniaPivotGrid] FROM [dbo].[__i-sys_Analityk_Profile] WHERE [id_profilu] = @id_profilu)
GO
CREATE OR ALTER PROCEDURE [dbo].[__i-sys_Analityk_Profile_DajUstawienieWykresu]
    @id_profilu INT, @UstawieniaWykresu NVARCHAR(MAX) OUTPUT
AS
    SET @UstawieniaWykresu = (SELECT [UstawieniaWykresu] FROM [dbo].[__i-sys_Analityk_Profile] WHERE [id_profilu] = @id_profilu)
GO
CREATE OR ALTER PROCEDURE [dbo].[__i-sys_Analityk_Profile_DajUstawienieDomyslnePola]
    @id_profilu INT, @WybranePolaPivotGridDomyslne NVARCHAR(MAX) OUTPUT
AS
    SET @WybranePolaPivotGridDomyslne = (SELECT [WybranePolaPivotGridDomyslne] FROM [dbo].[__i-sys_Analityk_Profile] WHERE [id_profilu] = @id_profilu)
GO
CREATE OR ALTER PROCEDURE [dbo].[__i-sys_Analityk_Profile_DajUstawienieDomyslnePivotGrid]
    @id_profilu INT, @UstawieniaDomyslnePivotGrid NVARCHAR(MAX) OUTPUT
AS
    SET @UstawieniaDomyslnePivotGrid = (SELECT [UstawieniaDomyslnePivotGrid] FROM [dbo].[__i-sys_Analityk_Profile] WHERE [id_profilu] = @id_profilu)
GO
CREATE OR ALTER PROCEDURE [dbo].[__i-sys_Analityk_Profile_DajUstawienieDomyslneWykresu]
    @id_profilu INT, @UstawieniaDomyslneWykresu NVARCHAR(MAX) OUTPUT
AS
    SET @UstawieniaDomyslneWykresu = (SELECT [UstawieniaDomyslneWykresu] FROM [dbo].[__i-sys_Analityk_Profile] WHERE [id_profilu] = @id_profilu)
GO
CREATE OR ALTER PROCEDURE [dbo].[__i-sys_Analityk_Profile_Usun]
    @id_profilu INT
AS
    DELETE FROM [dbo].[__i-sys_Analityk_Profile] WHERE [id_profilu] = @id_profilu
GO
