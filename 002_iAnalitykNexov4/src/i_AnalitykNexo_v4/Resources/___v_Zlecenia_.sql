-- The lines of "Dokumenty zlecenia" (ZD), one row per line, read by the analyses as Tow.
-- Columns of the ERP's tables are named after its SDK's entities: one table per entity set, <Entity>_Id for a reference.
CREATE OR ALTER VIEW [dbo].[__v_Zlecenia]
AS
SELECT
    D.Id AS DokumentId,
    D.Symbol AS [Typ dokumentu],
    D.Numer AS [Numer],
    D.DataWystawienia AS [Data wystawienia],
    D.DataPotwierdzenia AS [Data potwierdzenia],
    D.TerminRealizacji AS [Termin realizacji],
    D.Magazyn_Id AS MagazynId,
    M.Nazwa AS [Magazyn],
    D.KategoriaDokumentu_Id AS KategoriaId,
    K.Nazwa AS [Kategoria],
    D.FlagaWlasna_Id AS FlagaId,
    F.Nazwa AS [Flaga],
    D.Wystawil_Id AS WystawilId,
    W.Imie + N' ' + W.Nazwisko AS [Wystawił],
    D.Dostawca_Id AS DostawcaId,
    PDo.NazwaSkrocona AS [Dostawca],
    D.Odbiorca_Id AS OdbiorcaId,
    POd.NazwaSkrocona AS [Odbiorca],
    A.Id AS AsortymentId,
    A.Symbol AS [Symbol asortymentu],
    A.Nazwa AS [Asortyment],
    A.Grupa_Id AS GrupaAsortymentuId,
    G.Nazwa AS [Grupa asortymentu],
    A.FlagaWlasna_Id AS FlagaAsortymentuId,
    A.Rodzaj_Id AS RodzajAsortymentuId,
    A.SklepInternetowy,
    A.SprzedazMobilna,
    A.SerwisAukcyjny,
    P.Ilosc AS [Ilość],
    P.Ilosc * P.Cena_NettoPoRabacie AS [Wartość netto],
    P.Ilosc * P.Cena_BruttoPoRabacie AS [Wartość brutto]
FROM ModelDanychContainer.PozycjeDokumentu P
JOIN ModelDanychContainer.Dokumenty D ON D.Id = P.Dokument_Id
JOIN ModelDanychContainer.Asortymenty A ON A.Id = P.Asortyment_Id
LEFT JOIN ModelDanychContainer.GrupyAsortymentu G ON G.Id = A.Grupa_Id
LEFT JOIN ModelDanychContainer.Magazyny M ON M.Id = D.Magazyn_Id
LEFT JOIN ModelDanychContainer.KategorieDokumentow K ON K.Id = D.KategoriaDokumentu_Id
LEFT JOIN ModelDanychContainer.FlagiWlasne F ON F.Id = D.FlagaWlasna_Id
LEFT JOIN ModelDanychContainer.Uzytkownicy U ON U.Id = D.Wystawil_Id
LEFT JOIN ModelDanychContainer.Osoby W ON W.Id = U.Osoba_Id
LEFT JOIN ModelDanychContainer.Podmioty PDo ON PDo.Id = D.Dostawca_Id
LEFT JOIN ModelDanychContainer.Podmioty POd ON POd.Id = D.Odbiorca_Id
WHERE D.Symbol IN (N'ZD')
GO
