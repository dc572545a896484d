CREATE TABLE Shop (ShopId int PRIMARY KEY, ShopTypeId int, BossId int);
CREATE TABLE Orders (OrderId int PRIMARY KEY, UserId int, ShopId int, OrderTime datetime, ReceiverName nvarchar(80),
    ShipAddr1 nvarchar(80), ShipAddr2 nvarchar(80), TotalPrice decimal(10,2), AuthorizationNumber int, Status int, Phone nvarchar(20));
CREATE TABLE LineItem (OrderId int, LineNum int, Name nvarchar(80), Quantity int, UnitPrice decimal(10,2), PRIMARY KEY (OrderId, LineNum));
