-- Tables and functions the screens of CommonForms read and write (PostgreSQL).
create table if not exists systemobjects (
	id int primary key,
	tablename varchar(100) not null
);

create table if not exists systemcolumns (
	id serial primary key,
	objectid int not null references systemobjects(id),
	name varchar(100) not null,
	columnname varchar(100) not null,
	isfilterkey boolean not null default false,
	datatype varchar(20) not null -- a CustomDataType name: dtString, dtDate, dtDateTime, dtDouble, dtBool
);

create table if not exists systemreports (
	id int primary key,
	templatename varchar(100) not null,
	papername varchar(50) not null default '',
	reportview varchar(100) not null default ''
);

create table if not exists systemlogs (
	id serial primary key,
	logtime timestamp not null default now(),
	userid int not null,
	moduleid int not null,
	action int not null, -- 0 delete, 1 add, 2 edit, 3 check
	brief varchar(500) not null default ''
);

-- The screens' SQL was written for SQL Server and calls getdate().
create or replace function getdate() returns timestamp as 'select localtimestamp' language sql;
