-- The project's schema: the Person table and its stored procedures, in MariaDB's dialect.
CREATE TABLE Person (
    PER_ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    PER_FIRST_NAME VARCHAR(40) NULL,
    PER_LAST_NAME VARCHAR(40) NULL,
    PER_BIRTH_DATE DATETIME NULL,
    PER_WEIGHT_KG DOUBLE NULL,
    PER_HEIGHT_M DOUBLE NULL
);

DELIMITER //
CREATE PROCEDURE ps_InsertPerson(p_FirstName VARCHAR(40), p_LastName VARCHAR(40), p_BirthDate DATETIME,
    p_WeightKg DOUBLE, p_HeightM DOUBLE)
BEGIN
    INSERT INTO Person (PER_FIRST_NAME, PER_LAST_NAME, PER_BIRTH_DATE, PER_WEIGHT_KG, PER_HEIGHT_M)
    VALUES (p_FirstName, p_LastName, p_BirthDate, p_WeightKg, p_HeightM);
    SELECT LAST_INSERT_ID();
END //

CREATE PROCEDURE ps_UpdatePerson(p_Id INT, p_FirstName VARCHAR(40), p_LastName VARCHAR(40), p_BirthDate DATETIME,
    p_WeightKg DOUBLE, p_HeightM DOUBLE)
BEGIN
    UPDATE Person SET PER_FIRST_NAME = p_FirstName, PER_LAST_NAME = p_LastName, PER_BIRTH_DATE = p_BirthDate,
        PER_WEIGHT_KG = p_WeightKg, PER_HEIGHT_M = p_HeightM
    WHERE PER_ID = p_Id;
END //

CREATE PROCEDURE ps_UpdatePersonAndGetOutput(p_Id INT, p_FirstName VARCHAR(40), p_LastName VARCHAR(40),
    OUT p_ReturnValue INT)
BEGIN
    UPDATE Person SET PER_FIRST_NAME = p_FirstName, PER_LAST_NAME = p_LastName WHERE PER_ID = p_Id;
    SET p_ReturnValue = ROW_COUNT();
END //

CREATE PROCEDURE ps_DeletePerson(p_Id INT)
BEGIN
    DELETE FROM Person WHERE PER_ID = p_Id;
END //
DELIMITER ;
