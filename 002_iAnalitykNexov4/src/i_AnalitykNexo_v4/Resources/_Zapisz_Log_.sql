-- Run before each log entry: makes the error log when it is missing and the procedure that writes to it.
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
CREATE OR ALTER PROCEDURE [dbo].[__i-sys_Zapisz_Log_FV]
    @typ INT,
    @app NVARCHAR(255),
    @nazwaPliku NVARCHAR(255),
    @kom NVARCHAR(MAX),
    @idUser INT,
    @idLog INT = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO [dbo].[__welrobex_Logi] ([Typ], [Aplikacja], [NazwaPliku], [Komunikat], [id_usera])
    VALUES (@typ, @app, @nazwaPliku, @kom, @idUser);
    SET @idLog = SCOPE_IDENTITY();
END
GO
