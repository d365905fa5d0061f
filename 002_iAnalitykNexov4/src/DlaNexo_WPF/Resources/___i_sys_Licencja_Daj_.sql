-- The licence row of a NIP and program (no row when there is none).
CREATE OR ALTER PROCEDURE [dbo].[__i-sys_Licencja_Daj]
    @NIP NVARCHAR(20),
    @Program NVARCHAR(100)
AS
    SELECT [Wersja], [CzyDemo], [Licencja], [DataWaznosci], [IleStanowisk], [NrLicencji], [Dystrybutor], [WersjaLicencji]
    FROM [dbo].[__welrobex_Licencje]
    WHERE [NIP] = @NIP AND [Program] = @Program
GO
