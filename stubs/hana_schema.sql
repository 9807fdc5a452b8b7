-- Stand-in for the SAP HANA company schema (SAP Business One and the Retail One add-on's user tables).
-- Loaded by run.sh into each stand-in database (MariaDB, sql_mode ANSI_QUOTES,PIPES_AS_CONCAT): only the tables
-- and columns that the service's queries name, with HANA's names, and no rows.
-- HANA functions and objects that MariaDB lacks are given here as stored functions and views.

CREATE OR REPLACE VIEW "DUMMY" AS SELECT 'X' AS "DUMMY";
CREATE OR REPLACE FUNCTION "GETDATE"() RETURNS DATETIME NOT DETERMINISTIC RETURN NOW();
CREATE OR REPLACE FUNCTION "TO_VARCHAR"(x LONGTEXT) RETURNS LONGTEXT DETERMINISTIC RETURN x;
CREATE OR REPLACE FUNCTION "TO_NVARCHAR"(x LONGTEXT) RETURNS LONGTEXT DETERMINISTIC RETURN x;
-- TO_VARCHAR / TO_NVARCHAR with a format (MariaDB has no overloads: the relay sends the two-argument form here)
CREATE OR REPLACE FUNCTION "TO_VARCHAR_FORMATO"(x DATETIME, f VARCHAR(100)) RETURNS VARCHAR(100) DETERMINISTIC
    RETURN DATE_FORMAT(x, REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(UPPER(f),
        'YYYY', '%Y'), 'MM', '%m'), 'DD', '%d'), 'HH24', '%H'), 'HH', '%h'), 'MI', '%i'), 'SS', '%s'));
CREATE OR REPLACE FUNCTION "ADD_DAYS"(d DATETIME, n INT) RETURNS DATETIME DETERMINISTIC RETURN DATE_ADD(d, INTERVAL n DAY);

-- SAP Business One
CREATE TABLE "CINF" ("Version" INT);

-- Retail One add-on
CREATE TABLE "@RENMEZO_01CONFIGURACION" ("Code" NVARCHAR(50) NOT NULL PRIMARY KEY, "Name" NVARCHAR(100));
