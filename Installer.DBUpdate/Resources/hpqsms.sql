-- Template database hpqsms.db that DBUpdate embeds and copies out (tables as in 005 Model/cynotroSmsDb.ssdl).
-- Rebuild with: sqlite3 hpqsms.db < hpqsms.sql
CREATE TABLE SmsRecord (
  recordindex integer PRIMARY KEY NOT NULL,
  datetimeserver datetime,
  datetimeclient datetime,
  folder integer,
  address nvarchar,
  messagenumber integer,
  messagetotal integer,
  messageindex integer,
  messagetext nvarchar,
  networktech integer,
  status integer,
  displayname nvarchar
);
CREATE TABLE TempInbox (
  recordindex integer PRIMARY KEY NOT NULL,
  datetimeserver datetime NOT NULL,
  datetimeclient datetime NOT NULL,
  folder integer NOT NULL,
  address nvarchar,
  messagenumber integer NOT NULL,
  messagetotal integer NOT NULL,
  messagetext nvarchar,
  messageindex integer NOT NULL,
  networktech integer NOT NULL,
  status integer NOT NULL
);
CREATE TABLE TempOutbox (
  recordindex integer PRIMARY KEY NOT NULL,
  mainrecordindex integer NOT NULL,
  networktech integer NOT NULL,
  messagesize integer NOT NULL,
  messagebody blob
);
CREATE TABLE smsdbversion (
  recordindex integer PRIMARY KEY NOT NULL,
  connectionmanagerversion nvarchar,
  schemaupgradescript nvarchar,
  datamigrationscript nvarchar,
  comment nvarchar
);
CREATE TABLE SmsCounter (
  recordindex integer PRIMARY KEY NOT NULL,
  smssent integer NOT NULL,
  smsreceived integer NOT NULL
);
CREATE TABLE SmsLog (
  recordindex integer PRIMARY KEY NOT NULL,
  wassmssent integer NOT NULL,
  datetime datetime NOT NULL
);
CREATE TABLE simcontact (
  recordindex integer PRIMARY KEY NOT NULL,
  name nvarchar,
  phone nvarchar
);
INSERT INTO smsdbversion (recordindex, comment) VALUES (1, 'initial schema');
