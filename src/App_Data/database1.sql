-- database1: the teams and players that every page reads and changes.
-- Both database stand-ins (stubs/SqlServer and stubs/OleDb) build their SQLite files from this one.
-- Dates are stored as 'yyyy-MM-dd HH:mm:ss'; the checks refuse what SQL Server and Access refuse.
CREATE TABLE Teams (
    TeamID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name NVARCHAR(50) NOT NULL,
    CoachLName NVARCHAR(50),
    CoachFName NVARCHAR(50)
);

CREATE TABLE Players (
    PlayerID INTEGER PRIMARY KEY AUTOINCREMENT,
    TeamID INTEGER NOT NULL REFERENCES Teams (TeamID),
    LName NVARCHAR(50) NOT NULL,
    FName NVARCHAR(50),
    PNumber INTEGER CHECK (typeof(PNumber) = 'integer'),
    BDate DATETIME CHECK (BDate = datetime(BDate))
);

INSERT INTO Teams (Name, CoachLName, CoachFName) VALUES ('Eagles', 'Smith', 'John');
INSERT INTO Teams (Name, CoachLName, CoachFName) VALUES ('Hawks', 'Jones', 'Mary');
INSERT INTO Teams (Name, CoachLName, CoachFName) VALUES ('Owls', 'Brown', 'Peter');

INSERT INTO Players (TeamID, LName, FName, PNumber, BDate) VALUES (1, 'Adams', 'Tom', 7, '1990-03-15 00:00:00');
INSERT INTO Players (TeamID, LName, FName, PNumber, BDate) VALUES (1, 'Baker', 'Sam', 12, '1993-07-02 00:00:00');
INSERT INTO Players (TeamID, LName, FName, PNumber, BDate) VALUES (1, 'Clark', 'Joe', 23, '1996-11-20 00:00:00');
INSERT INTO Players (TeamID, LName, FName, PNumber, BDate) VALUES (2, 'Davis', 'Ann', 4, '1992-01-09 00:00:00');
INSERT INTO Players (TeamID, LName, FName, PNumber, BDate) VALUES (2, 'Evans', 'Bob', 15, '1995-05-30 00:00:00');
INSERT INTO Players (TeamID, LName, FName, PNumber, BDate) VALUES (2, 'Foster', 'Kim', 31, '1998-09-12 00:00:00');
INSERT INTO Players (TeamID, LName, FName, PNumber, BDate) VALUES (1, 'Green', 'Lee', 9, '1994-12-01 00:00:00');
INSERT INTO Players (TeamID, LName, FName, PNumber, BDate) VALUES (2, 'Hill', 'Max', 18, '1997-04-25 00:00:00');
