-- Sample data of the example (and of the tests, which run it again to reset): an item table for Editor,
-- an order table with lines for FormEditor, their system objects and columns, and the order report.
drop view if exists sample_report_view;
drop table if exists sample_orderlines;
drop table if exists sample_orders;
drop table if exists sample_items;
delete from systemcolumns where objectid in (1,2);
delete from systemobjects where id in (1,2);
delete from systemreports where id=1;

create table sample_items (
	id serial primary key,
	itemname varchar(50) not null,
	price numeric(10,2) not null default 0,
	checked int not null default 0,
	checker int,
	checkeddate timestamp
);

create table sample_orders (
	id serial primary key,
	formno varchar(20) not null,
	formdate date not null default current_date,
	customer varchar(50) not null default '',
	amount numeric(12,2) not null default 0,
	urgent int not null default 0,
	checked int not null default 0,
	checker int,
	checkeddate timestamp
);

create table sample_orderlines (
	id serial primary key,
	formid int not null,
	itemname varchar(50) not null,
	quantity numeric(10,2) not null
);

create view sample_report_view as
	select id,formno,formdate,customer,amount from sample_orders;

insert into sample_items(itemname,price) values ('Bolt',0.25),('Nut',0.10),('Washer',0.05);

insert into sample_orders(formno,formdate,customer,amount,urgent) values
	('SO-0001','2024-03-01','Acme',120.50,0),
	('SO-0002','2024-03-15','Globex',80.00,1),
	('SO-0003','2024-04-02','Acme',300.00,0);

insert into sample_orderlines(formid,itemname,quantity) values
	(1,'Bolt',200),(1,'Nut',200),(2,'Washer',500),(3,'Bolt',1000);

insert into systemobjects(id,tablename) values (1,'sample_items'),(2,'sample_orders');

insert into systemcolumns(objectid,name,columnname,isfilterkey,datatype) values
	(1,'Item','itemname',true,'dtString'),
	(1,'Price','price',true,'dtDouble'),
	(2,'Order No','formno',true,'dtString'),
	(2,'Customer','customer',true,'dtString'),
	(2,'Order Date','formdate',true,'dtDate'),
	(2,'Amount','amount',true,'dtDouble'),
	(2,'Urgent','urgent',true,'dtBool'),
	(2,'Checker','checker',false,'dtDouble');

insert into systemreports(id,templatename,papername,reportview) values (1,'SampleReport','A4','sample_report_view');
