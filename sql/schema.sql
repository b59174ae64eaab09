-- Tables of the Users Accounts Access screen: the branches, the chart of accounts and the
-- accounts restricted for each branch.
create table ADBranch (
  brancode int not null primary key,
  brandesc varchar(60) not null
);

create table GLAccounts (
  acctcode varchar(20) not null primary key,
  acctdesc varchar(60)
);

create table ADUserAccts (
  brancode int not null,
  acctcode varchar(20) not null,
  alowview int not null default 0,
  primary key (brancode, acctcode)
);
