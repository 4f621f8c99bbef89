-- Template database hpqsessionlog.db that DBUpdate embeds and copies out (tables as in 005 Model/cynotroSessionLogDb.ssdl).
-- Rebuild with: sqlite3 hpqsessionlog.db < hpqsessionlog.sql
CREATE TABLE cynotroSessionLog (
  recordindex integer PRIMARY KEY NOT NULL,
  durationsecs integer,
  roaming tinyint,
  datetime datetime,
  ipaddress nvarchar,
  datasentbytes integer,
  datareceivedbytes integer,
  datatotalbytes integer
);
CREATE TABLE sessionlogdbversion (
  recordindex integer PRIMARY KEY NOT NULL,
  connectionmanagerversion nvarchar,
  schemaupgradescript nvarchar,
  datamigrationscript nvarchar,
  comment nvarchar
);
CREATE TABLE SessionCounter (
  recordindex integer PRIMARY KEY NOT NULL,
  sentbytes integer,
  receivedbytes integer
);
INSERT INTO sessionlogdbversion (recordindex, comment) VALUES (1, 'initial schema');
