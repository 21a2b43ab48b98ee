-- MariaDB schema of the news site: the tables and every stored procedure that the accessors in
-- 002_GarneZa call, under the names and parameter names they use. Loaded by start.sh into the database News.
-- A parameter named like a column hides that column in a procedure's body, so the columns are qualified.

CREATE TABLE Link (
    LinkId INT AUTO_INCREMENT PRIMARY KEY,
    LinkName VARCHAR(50) NOT NULL,
    LinkUrl VARCHAR(200) NOT NULL,
    MemberName VARCHAR(20)
);

DELIMITER $$

CREATE PROCEDURE Link_ADD(LinkName VARCHAR(50), LinkUrl VARCHAR(200), MemberName VARCHAR(20))
    INSERT INTO Link (LinkName, LinkUrl, MemberName) VALUES (LinkName, LinkUrl, MemberName)$$

CREATE PROCEDURE Link_GetList()
    SELECT LinkId, LinkName, LinkUrl FROM Link ORDER BY LinkId DESC$$

CREATE PROCEDURE Link_Delete(LinkId INT)
    DELETE FROM Link WHERE Link.LinkId = LinkId$$

DELIMITER ;
