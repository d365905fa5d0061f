CREATE OR ALTER PROCEDURE [dbo].[__i-sys_Analityka_Usun]
    @id_analityki INT
AS
    DELETE FROM [dbo].[__welrobex_i-Analityki] WHERE [id_analityki] = @id_analityki
GO
