-- A small Northwind seed for the SQL Server stand-in (sqlserver.py): a few rows a table.
CREATE TABLE Customers (CustomerID TEXT PRIMARY KEY, ContactName TEXT);
CREATE TABLE Employees (EmployeeID INTEGER PRIMARY KEY, FirstName TEXT, LastName TEXT, HireDate DATETIME);
CREATE TABLE Orders (OrderID INTEGER PRIMARY KEY, CustomerID TEXT REFERENCES Customers, OrderDate DATETIME);

INSERT INTO Customers VALUES ('ALFKI', 'Maria Anders'), ('ANATR', 'Ana Trujillo'),
	('AROUT', 'Thomas Hardy'), ('BERGS', 'Christina Berglund'), ('FISSA', 'Diego Roel');

INSERT INTO Employees VALUES (1, 'Nancy', 'Davolio', '1992-05-01'), (2, 'Andrew', 'Fuller', '1992-08-14'),
	(3, 'Janet', 'Leverling', '1992-04-01'), (4, 'Margaret', 'Peacock', '1993-05-03'),
	(5, 'Steven', 'Buchanan', '1993-10-17'), (6, 'Michael', 'Suyama', '1993-10-17');

INSERT INTO Orders VALUES (10643, 'ALFKI', '1997-08-25'), (10692, 'ALFKI', '1997-10-03'),
	(10702, 'ALFKI', '1997-10-13'), (10308, 'ANATR', '1996-09-18'), (10625, 'ANATR', '1997-08-08'),
	(10355, 'AROUT', '1996-11-15'), (10278, 'BERGS', '1996-08-12');
