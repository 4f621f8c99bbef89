-- Template database hpqnap.ext that DBUpdate embeds and copies out (tables as in 005 Model/cynotroNapExt.ssdl).
-- Rebuild with: sqlite3 hpqnap.ext < hpqnap.sql
CREATE TABLE cynotroCarrier (
  recordindex integer PRIMARY KEY NOT NULL,
  countrycode integer,
  country nvarchar,
  companyname nvarchar,
  providername nvarchar,
  mno nvarchar,
  profileorder integer,
  operatorname nvarchar,
  apn nvarchar,
  username nvarchar,
  password nvarchar,
  dns1 nvarchar,
  dns2 nvarchar,
  mccmnc nvarchar,
  networktech integer,
  firmware nvarchar,
  ipaddresstech integer,
  ipaddress nvarchar,
  subnetmask nvarchar,
  defaultgateway nvarchar,
  ipheadercompression integer,
  datacompression integer,
  authentication integer,
  logoimage blob,
  carrieroptions integer,
  overrides nvarchar,
  smsgateway nvarchar,
  datapass integer
);
CREATE TABLE apndbversion (
  recordindex integer PRIMARY KEY NOT NULL,
  connectionmanagerversion nvarchar,
  schemaupgradescript nvarchar,
  datamigrationscript nvarchar,
  comment nvarchar,
  dataversion integer
);
CREATE TABLE LookupFirmware (
  recordindex integer PRIMARY KEY NOT NULL,
  firmware integer,
  carrier nvarchar
);
INSERT INTO apndbversion (recordindex, comment, dataversion) VALUES (1, 'initial schema', 1);
