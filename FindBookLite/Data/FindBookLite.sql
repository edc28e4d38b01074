-- Schema of the local cache (FindBookDAO). The build makes the database file named by
-- SqlitConn from this file when it is missing.
CREATE TABLE tb_today66book (
    BatchNumber TEXT,
    ImageURL TEXT,
    ISBN TEXT,
    BookName TEXT,
    Author TEXT,
    Introduction TEXT,
    StorePrice TEXT,
    CreateDateTime DATETIME
);

CREATE TABLE tb_BookDetail (
    ISBN TEXT PRIMARY KEY,
    BookName TEXT,
    Introduction TEXT,
    Price TEXT,
    PublicDate TEXT,
    Author TEXT,
    CreateDateTime DATETIME,
    Publisher TEXT,
    IntroductionFull TEXT
);

CREATE TABLE tb_BookStorePrice (
    ISBN TEXT,
    SupplyStore TEXT,
    Price TEXT,
    TotalPrice TEXT,
    FreightageCost TEXT,
    IsCheap INTEGER,
    CreateDateTime DATETIME
);

CREATE TABLE tb_MyFaveBook (
    ISBN TEXT PRIMARY KEY,
    CreateDateTime DATETIME
);

CREATE TABLE tb_HistoryView (
    ISBN TEXT PRIMARY KEY,
    CreateDateTime DATETIME
);
