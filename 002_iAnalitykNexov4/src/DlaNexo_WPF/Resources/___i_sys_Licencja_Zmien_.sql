-- Saves the licence of a NIP and program: adds the row, or updates it when there is one.
CREATE OR ALTER PROCEDURE [dbo].[__i-sys_Licencja_Zmien]
    @NIP NVARCHAR(20),
    @Program NVARCHAR(100),
    @Wersja NVARCHAR(50),
    @CzyDemo BIT,
    @Licencja NVARCHAR(MAX),
    @DataWaznosci DATETIME,
    @IleStanowisk INT,
    @NrLicencji NVARCHAR(100),
    @Dystrybutor NVARCHAR(MAX),
    @WersjaLicencji INT
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [dbo].[__welrobex_Licencje]
    SET [Wersja] = @Wersja, [CzyDemo] = @CzyDemo, [Licencja] = @Licencja, [DataWaznosci] = @DataWaznosci,
        [IleStanowisk] = @IleStanowisk, [NrLicencji] = @NrLicencji, [Dystrybutor] = @Dystrybutor, [WersjaLicencji] = @WersjaLicencji
    WHERE [NIP] = @NIP AND [Program] = @Program;
    IF @@ROWCOUNT = 0
        INSERT INTO [dbo].[__welrobex_Licencje] ([NIP], [Program], [Wersja], [CzyDemo], [Licencja], [DataWaznosci], [IleStanowisk], [NrLicencji], [Dystrybutor], [WersjaLicencji])
        VALUES (@NIP, @Program, @Wersja, @CzyDemo, @Licencja, @DataWaznosci, @IleStanowisk, @NrLicencji, @Dystrybutor, @WersjaLicencji);
END
GO
