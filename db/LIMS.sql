-- The LIMS database that the chemical test report reads: its tables and stored procedures.
-- The larger system fills these tables; loading this file again keeps their rows.
CREATE DATABASE IF NOT EXISTS LIMS;
USE LIMS;

CREATE TABLE IF NOT EXISTS tbUser (UserID INT PRIMARY KEY, UserNm VARCHAR(100) NOT NULL);
CREATE TABLE IF NOT EXISTS tbSpecification (SpecID INT PRIMARY KEY, SpecNm VARCHAR(100) NOT NULL);
CREATE TABLE IF NOT EXISTS tbChallan (ChallanID INT PRIMARY KEY, CustNm VARCHAR(150), CustAddress VARCHAR(300),
    Cust_challanNo VARCHAR(50), Cust_Challandate DATE, Challandate DATE);
CREATE TABLE IF NOT EXISTS tbChallanItem (ItemID INT PRIMARY KEY, ChallanID INT NOT NULL, ItemNm VARCHAR(50) NOT NULL,
    ItemDescription VARCHAR(300), Specification INT, Grade VARCHAR(50), Status VARCHAR(50));
CREATE TABLE IF NOT EXISTS tbItemStatusLog (ItemID INT NOT NULL, Status VARCHAR(50) NOT NULL, StatusDate DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tbTestType (TestTypeID INT PRIMARY KEY, TestTypeNm VARCHAR(100) NOT NULL);
CREATE TABLE IF NOT EXISTS tbTestParaMaster (ParaID INT PRIMARY KEY, ParaNm VARCHAR(100) NOT NULL, TestTypeID INT NOT NULL,
    Unit VARCHAR(30), ParaDataType INT NOT NULL, MinValue DECIMAL(12,3), `MaxValue` DECIMAL(12,3));
CREATE TABLE IF NOT EXISTS tbSampleTest (TestID INT PRIMARY KEY, ItemID INT NOT NULL);
CREATE TABLE IF NOT EXISTS tbSampleTestType (TestID INT NOT NULL, TestTypeID INT NOT NULL, Quantity INT NOT NULL,
    PRIMARY KEY (TestID, TestTypeID));
CREATE TABLE IF NOT EXISTS tbSampleTestDetails (TestID INT NOT NULL, ParaID INT NOT NULL, SampleIterationNo INT NOT NULL,
    Result VARCHAR(100), PRIMARY KEY (TestID, ParaID, SampleIterationNo));
CREATE TABLE IF NOT EXISTS tbTestMethod (TestMethodID INT AUTO_INCREMENT PRIMARY KEY, TestID INT NOT NULL, TestTypeID INT NOT NULL,
    TestMethodNm VARCHAR(100), Remark VARCHAR(50), UserID INT, TestTypeStatus VARCHAR(50));
CREATE TABLE IF NOT EXISTS tbAuditData (AuditID INT AUTO_INCREMENT PRIMARY KEY, UserID INT, ActionDate VARCHAR(20),
    ActionCategory INT, ItemID INT, ItemRef VARCHAR(50), ActionComment INT, ActionCommentText VARCHAR(100));

DELIMITER //

CREATE OR REPLACE PROCEDURE sp_tbChallanItem(IN flag INT, IN ItemID INT, IN ChallanID INT, IN ItemNm VARCHAR(50),
    IN ItemDescription VARCHAR(300), IN Qty INT, IN Returnable INT, IN Specification VARCHAR(50), IN Grade VARCHAR(50),
    IN Status VARCHAR(50), IN SpecimenID INT, IN RegistrationDate DATETIME,
    OUT ResultId INT, OUT OutParaID VARCHAR(150), OUT OutParaTable VARCHAR(150))
BEGIN
    IF flag = 13 THEN
        SELECT i.ChallanID AS Challanid, i.Status, c.Cust_challanNo, DATE_FORMAT(c.Challandate, '%d-%b-%Y') AS Challandate,
            i.ItemNm, c.CustNm, c.CustAddress, i.ItemDescription, s.SpecNm
        FROM tbChallanItem i JOIN tbChallan c ON c.ChallanID = i.ChallanID LEFT JOIN tbSpecification s ON s.SpecID = i.Specification
        WHERE i.ItemID = ItemID;
    ELSEIF flag = 22 THEN
        SELECT c.Cust_challanNo, DATE_FORMAT(c.Cust_Challandate, '%d-%b-%Y') AS Cust_Challandate, i.ItemNm, c.CustNm,
            c.CustAddress, i.ItemDescription, s.SpecNm, i.Grade AS GradeCode
        FROM tbChallanItem i JOIN tbChallan c ON c.ChallanID = i.ChallanID LEFT JOIN tbSpecification s ON s.SpecID = i.Specification
        WHERE i.ItemID = ItemID;
    ELSEIF flag = 24 THEN
        SELECT DATE_FORMAT(MAX(l.StatusDate), '%d-%b-%Y') FROM tbItemStatusLog l WHERE l.ItemID = ItemID AND l.Status = Status;
    ELSEIF flag = 9 THEN
        SET OutParaTable = (SELECT i.Status FROM tbChallanItem i WHERE i.ItemID = ItemID);
    ELSEIF flag = 8 THEN
        UPDATE tbChallanItem i SET i.Status = Status WHERE i.ItemID = ItemID AND i.ChallanID = ChallanID;
        SET ResultId = IF(ROW_COUNT() > 0, 1, 0);
        IF ResultId = 1 THEN
            INSERT INTO tbItemStatusLog (ItemID, Status, StatusDate) VALUES (ItemID, Status, NOW());
            SET OutParaTable = (SELECT i.ItemNm FROM tbChallanItem i WHERE i.ItemID = ItemID);
        END IF;
    END IF;
END //

CREATE OR REPLACE PROCEDURE sp_tbSampleTestDetails(IN flag INT, IN TestID INT, IN ItemID INT, IN ParaID INT, IN TestTypeID INT,
    IN SampleIterationNo INT, IN Result VARCHAR(100), IN Remark VARCHAR(300),
    OUT ResultId INT, OUT OutParaID VARCHAR(150), OUT OutParaTable VARCHAR(150))
BEGIN
    IF flag IN (12, 13) THEN
        SELECT t.TestID, t.TestTypeID, tt.TestTypeNm
        FROM tbSampleTest s JOIN tbSampleTestType t ON t.TestID = s.TestID JOIN tbTestType tt ON tt.TestTypeID = t.TestTypeID
        WHERE s.ItemID = ItemID ORDER BY t.TestTypeID;
    ELSEIF flag = 11 THEN
        SELECT d.ParaID, p.ParaDataType, d.Result
        FROM tbSampleTestDetails d JOIN tbSampleTest s ON s.TestID = d.TestID JOIN tbTestParaMaster p ON p.ParaID = d.ParaID
        WHERE s.ItemID = ItemID AND d.ParaID = ParaID AND p.TestTypeID = TestTypeID ORDER BY d.SampleIterationNo;
    END IF;
END //

CREATE OR REPLACE PROCEDURE sp_tbTestParaMaster(IN flag INT, IN ParaID INT, IN ParaNm VARCHAR(100), IN ParaNomenclature VARCHAR(100),
    IN ParaDescription VARCHAR(300), IN TestTypeID INT, IN Unit VARCHAR(30), IN ParaDataType VARCHAR(10), IN SetAsDefault INT,
    OUT ResultId INT, OUT OutParaID VARCHAR(150), OUT OutParaTable VARCHAR(150))
BEGIN
    IF flag = 10 THEN
        SELECT p.ParaID, p.ParaNm, p.Unit AS UnitNm, p.ParaDataType, p.MinValue, p.`MaxValue`
        FROM tbTestParaMaster p WHERE p.TestTypeID = TestTypeID ORDER BY p.ParaID;
    ELSEIF flag = 11 THEN
        SELECT COUNT(*) FROM tbTestParaMaster p WHERE p.TestTypeID = TestTypeID AND p.ParaDataType = 1;
    END IF;
END //

CREATE OR REPLACE PROCEDURE sp_tbSampleTest(IN flag INT, IN TestID INT, IN TestedDate DATETIME, IN ItemID INT, IN Result VARCHAR(100),
    IN Remark VARCHAR(300), IN Assignedto INT, IN AssignedDate DATETIME, IN Department VARCHAR(50),
    OUT ResultId INT, OUT OutParaID VARCHAR(150), OUT OutParaTable VARCHAR(150))
BEGIN
    IF flag = 3 THEN
        SET OutParaID = IFNULL((SELECT MIN(s.TestID) FROM tbSampleTest s WHERE s.ItemID = ItemID), 0);
        SET ResultId = IF(OutParaID = 0, 0, 1);
    END IF;
END //

CREATE OR REPLACE PROCEDURE sp_tbSampleTestType(IN flag INT, IN TestID INT, IN TestTypeID INT, IN Quantity INT,
    OUT ResultId INT, OUT OutParaID VARCHAR(150), OUT OutParaTable VARCHAR(150))
BEGIN
    IF flag = 3 THEN
        SELECT t.Quantity FROM tbSampleTestType t WHERE t.TestID = TestID AND t.TestTypeID = TestTypeID;
    END IF;
END //

CREATE OR REPLACE PROCEDURE sp_tbTestMethod(IN flag INT, IN TestMethodID INT, IN TestID INT, IN TestTypeId INT, IN Remark VARCHAR(50),
    IN UserID INT, IN Observation VARCHAR(300), IN AssignedToRole INT, IN TestTypeStatus VARCHAR(50),
    OUT ResultId INT, OUT OutParaID VARCHAR(150), OUT OutParaTable VARCHAR(150))
BEGIN
    IF flag = 3 THEN
        SELECT m.TestMethodNm FROM tbTestMethod m WHERE m.TestID = TestID AND m.TestTypeID = TestTypeId;
    ELSEIF flag = 7 THEN
        SELECT m.Remark, u.UserNm FROM tbTestMethod m LEFT JOIN tbUser u ON u.UserID = m.UserID
        WHERE m.TestID = TestID AND m.TestTypeID = TestTypeId;
    ELSEIF flag = 10 THEN
        UPDATE tbTestMethod m SET m.TestTypeStatus = TestTypeStatus WHERE m.TestID = TestID AND m.TestTypeID = TestTypeId;
        SET ResultId = 1;
    END IF;
END //

DELIMITER ;
