-- Empty main database: one table per document type (columns = its DBNames in UIandDevice_16.json),
-- and the bank lookup table read by DBConnecter.GetBankAndBranchName.
-- DATE / DATETIME columns make System.Data.SQLite hand back DateTime values.
CREATE TABLE PASSPORT (ImagePath TEXT, FaceImage TEXT, DocumentNo TEXT, FamilyName TEXT, GivenName TEXT, FullName TEXT, FamilyNameNative TEXT, GivenNameNative TEXT, Nationality TEXT, Birthday DATE, Sex TEXT, IssuingCountry TEXT, IssueDate DATE, ExpiryDate DATE, ChkinDate DATETIME);
CREATE TABLE TWNHID (ImagePath TEXT, FaceImage TEXT, ID TEXT, Name TEXT, Birthday DATE, CardNo TEXT, ToBorrow TEXT, ToReturn TEXT, RegisteredStaff TEXT, ChkinDate DATETIME);
CREATE TABLE IDID (ImagePath TEXT, FaceImage TEXT, NIK TEXT, Name TEXT, BirthPlace TEXT, Birthday DATE, Gender TEXT, Address TEXT, ExpiryDate DATE, ChkinDate DATETIME);
CREATE TABLE KWID (ImagePath TEXT, ID TEXT, Name TEXT, ChkinDate DATETIME);
CREATE TABLE CNIDF (ImagePath TEXT, Authority TEXT, IssueDate DATE, ExpireDate DATE, ChkinDate DATETIME);
CREATE TABLE CNID (ImagePath TEXT, FaceImage TEXT, Name TEXT, Sex TEXT, Nation TEXT, Birthday DATE, Address TEXT, ID TEXT, ChkinDate DATETIME);
CREATE TABLE CHK (ImagePath TEXT, Number TEXT, Transit TEXT, BankName TEXT, BranchName TEXT, TWNCHName TEXT, Account TEXT, Amount TEXT, OriginalCurrency TEXT, DueDate DATE, NoteData TEXT, ChkinDate DATETIME);
CREATE TABLE RECEIPT (ImagePath TEXT, No TEXT, IssueDate DATE, TaxExcluded TEXT, TaxIncluded TEXT, ChkinDate DATETIME);
CREATE TABLE Bank (BankCode TEXT, BranchCode TEXT, BankName TEXT, BranchName TEXT);
-- A cheque's bank and branch names are looked up from its transit number (digits 3-5 the bank, 6-9 the branch).
CREATE TRIGGER CHK_BankName AFTER INSERT ON CHK WHEN length(NEW.Transit) = 9
BEGIN
    UPDATE CHK SET BankName = (SELECT BankName FROM Bank WHERE BankCode = substr(NEW.Transit, 3, 3) LIMIT 1),
        BranchName = (SELECT BranchName FROM Bank WHERE BankCode = substr(NEW.Transit, 3, 3) AND BranchCode = substr(NEW.Transit, 6, 4) LIMIT 1)
    WHERE rowid = NEW.rowid;
END;
CREATE TABLE CN_VAT_INVOICE (ImagePath TEXT, No TEXT, Code TEXT, IssueDate DATE, Amount TEXT, Tax TEXT, ChkinDate DATETIME);
CREATE TABLE US_NY_DL (ImagePath TEXT, Raw TEXT, IDNumber TEXT, FamilyName TEXT, FirstName TEXT, MiddleNames TEXT, DateOfBirth DATE, IssueDate DATE, ExpirationDate DATE, Sex TEXT, EyeColor TEXT, HairColor TEXT, Height TEXT, AddressStreet1 TEXT, AddressCity TEXT, AddressJurisdictionCode TEXT, AddressPostalCode TEXT, DocumentDiscriminator TEXT, ChkinDate DATETIME);
CREATE TABLE VNID (ImagePath TEXT, ID TEXT, Name TEXT, Birthday DATE, Sex TEXT, Nationality TEXT, Address TEXT, ExpiredDate DATE, ChkinDate DATETIME);
CREATE TABLE CN_INSURE (ImagePath TEXT, FaceImage TEXT, Name TEXT, ID TEXT, BOD DATE, CardNo TEXT, ChkinDate DATETIME);
CREATE TABLE COID (ImagePath TEXT, FaceImage TEXT, NUIP TEXT, Surname TEXT, Name TEXT, DOB TEXT, PlaceOfBirth TEXT, Sex TEXT, Height TEXT, ChkinDate DATETIME);
CREATE TABLE PEID (ImagePath TEXT, FaceImage TEXT, DNI TEXT, Surname TEXT, Name TEXT, Address TEXT, ChkinDate DATETIME);
CREATE TABLE JP_DL (ImagePath TEXT, FaceImage TEXT, Name TEXT, Birthday TEXT, Address TEXT, LicenseNo TEXT, ExpiryDate TEXT, ChkinDate DATETIME);
CREATE TABLE HKID (ImagePath TEXT, Name TEXT, ChineseName TEXT, HKID TEXT, BirthDate DATE, Sex TEXT, ChkinDate DATETIME);
CREATE TABLE UNID (ImagePath TEXT, Type TEXT, JSON TEXT, DocumentNo TEXT, UNID TEXT, Name TEXT, ExpiryDate DATE, ChkinDate DATETIME, Date DATE, Time DATETIME);
CREATE TABLE VATINVOICE (ImagePath TEXT, No TEXT, IssueDate DATE, Amount TEXT, ChkinDate DATETIME);
CREATE TABLE TWNHID_EDU (ImagePath TEXT, FaceImage TEXT, ID TEXT, Name TEXT, Birthday DATE, ChkinDate DATETIME);
CREATE TABLE TWNID_EDU (ImagePath TEXT, FaceImage TEXT, ID TEXT, Name TEXT, Birthday DATE, IssueDate DATE, Address TEXT, code128 TEXT, ChkinDate DATETIME);
CREATE TABLE TWNID (ImagePath TEXT, FaceImage TEXT, ID TEXT, Name TEXT, Birthday DATE, IssueDate DATE, Address TEXT, code128 TEXT, ChkinDate DATETIME);
CREATE TABLE MXID (ImagePath TEXT, Name TEXT, CURP TEXT, Address TEXT, OCRCardID TEXT, MUNICIPIO TEXT, ESTADO TEXT, CLAVE TEXT, EDAD TEXT, VIGENCIA_HASTA TEXT, ChkinDate DATETIME);
CREATE TABLE GOVDOC_NY (ImagePath TEXT, PublishDate DATE, DescDate DATE, Agent TEXT, ChkinDate DATETIME);
CREATE TABLE US_CA_DL (ImagePath TEXT, Raw TEXT, IDNumber TEXT, FamilyName TEXT, FirstName TEXT, MiddleNames TEXT, DateOfBirth DATE, IssueDate DATE, ExpirationDate DATE, Sex TEXT, EyeColor TEXT, HairColor TEXT, Height TEXT, AddressStreet1 TEXT, AddressCity TEXT, AddressJurisdictionCode TEXT, AddressPostalCode TEXT, DocumentDiscriminator TEXT, ChkinDate DATETIME);
CREATE TABLE IN_PASS (ImagePath TEXT, FatherName TEXT, MotherName TEXT, SpouseName TEXT, Address TEXT, OldPassportNo TEXT, FileNo TEXT, ChkinDate DATETIME);
CREATE TABLE KEDL (ImagePath TEXT, Type TEXT, JSON TEXT, DocumentNo TEXT, Names TEXT, BOD DATE, DOI DATE, DOE DATE, ChkinDate DATETIME, Date DATE, Time DATETIME);
CREATE TABLE RWID (ImagePath TEXT, Type TEXT, JSON TEXT, DocumentNo TEXT, ExpiryDate DATE, Name TEXT, DOB DATE, Sex TEXT, ChkinDate DATETIME, Date DATE, Time DATETIME);
CREATE TABLE SSDL (ImagePath TEXT, Type TEXT, JSON TEXT, Names TEXT, DocumentNo TEXT, DOB DATE, DOI DATE, DOE DATE, ChkinDate DATETIME, Date DATE, Time DATETIME);
CREATE TABLE UGDL (ImagePath TEXT, Type TEXT, JSON TEXT, DocumentNo TEXT, ExpiryDate DATE, Name TEXT, BOD DATE, ChkinDate DATETIME, Date DATE, Time DATETIME);
CREATE TABLE DEDL (ImagePath TEXT, FaceImage TEXT, Surname TEXT, GivenName TEXT, BOD DATE, DateIssue DATE, DateExpiry DATE, LicenseNo TEXT, IssueAuth TEXT, ChkinDate DATETIME);
CREATE TABLE DEID (ImagePath TEXT, FaceImage TEXT, DocumentNo TEXT, Surname TEXT, GivenName TEXT, Nationality TEXT, Birthday DATE, Sex TEXT, Dateofexpiry DATE, Address TEXT, ChkinDate DATETIME);
CREATE TABLE AUID (ImagePath TEXT, FaceImage TEXT, Name TEXT, LicenceNo TEXT, Address TEXT, DOB DATE, ExpiryDate DATE, ChkinDate DATETIME);
CREATE TABLE UVCI (ImagePath TEXT, FaceImage TEXT, Name TEXT, DOB DATE, CertificateIssued DATETIME, Type1 TEXT, Date1 DATE, Brand1 TEXT, Dose1 TEXT, Type2 TEXT, Date2 DATE, Brand2 TEXT, Dose2 TEXT, Type3 TEXT, Date3 DATE, Brand3 TEXT, Dose3 TEXT, ChkinDate DATETIME);
