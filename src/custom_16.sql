-- The custom database: the assets that records borrow and return, and the registered staff.
CREATE TABLE Assets (AssetsNo TEXT, AssetsName TEXT, Borrower TEXT, ChkinDate DATETIME);
CREATE TABLE Staff (ID TEXT, Name TEXT);
