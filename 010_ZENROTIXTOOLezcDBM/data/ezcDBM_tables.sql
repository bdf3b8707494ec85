-- Tables the ezcDBM plug-ins work on (data clear, reindex, take data), in database db_talmevexCtrl.
-- The controller creates the first group itself at start (016 MainControl.2.cs createNewTable2); their
-- statements are repeated here as it writes them, without WITH OIDS (refused by PostgreSQL 12+), so that
-- the tool also runs on a database the controller has not set up yet. The controller never creates the
-- last five, which take data reads: their columns follow the positions it reads them by.
create table if not exists tbl_order_info(Order_ID text,Order_No_Disp text,IP_ADRESS inet,Name text,xmlData text,createDate timestamp,updateDate timestamp);
create table if not exists tbl_order_info_wgpos(Order_ID text,Order_No_Disp text,Host text,ReferenceNumber text);
create table if not exists tbl_print_ch_settings(Order_ID text,Order_No_Disp text,IP_ADRESS inet,xmlData text,createDate timestamp,updateDate timestamp);
create table if not exists tbl_customer_Info(Order_ID text,Order_No_Disp text,IP_ADRESS inet,xmlData text,createDate timestamp,updateDate timestamp);
create table if not exists tbl_pricelist_info(Order_ID text,Order_No_Disp text,IP_ADRESS inet,xmlData text,createDate timestamp,updateDate timestamp);
create table if not exists tbl_piece_info(Order_ID text,Order_No_Disp text,Piece_ID INT4,IP_ADRESS inet,xmlData text,createDate timestamp,updateDate timestamp);
create index if not exists idx_piece_info on tbl_piece_info(order_id,piece_id);
create table if not exists tbl_frame_info(Order_ID text,Order_No_Disp text,Piece_ID INT4,Frame_No INT4,IP_ADRESS inet,xmlData text,createDate timestamp,updateDate timestamp);
create index if not exists idx_Frame_info on tbl_frame_info(order_id,piece_id,frame_no);
create table if not exists tbl_scanning_info(Order_ID text,Order_No_Disp text,Piece_ID INT4,IP_ADRESS inet,xmlData text,createDate timestamp,updateDate timestamp);
create table if not exists tbl_APSFilm_Mag_Info(Order_ID text,Order_No_Disp text,Piece_ID INT4,IP_ADRESS inet,xmlData text,createDate timestamp,updateDate timestamp);
create table if not exists tbl_print_info(Order_ID text,Order_No_Disp text,Piece_ID INT4,Judge_No INT4,ReplyNum INT4,ReplyAllNum INT4,IP_ADRESS inet,xmlData text,createDate timestamp,updateDate timestamp);
create table if not exists tbl_dpof_info(Order_ID text,Order_No_Disp text,Piece_ID INT4,IP_ADRESS inet,xmlData text,createDate timestamp,updateDate timestamp);
create table if not exists tbl_ics(Order_ID text,Order_No_Disp text,Piece_ID INT4,Frame_No INT4,IP_ADRESS inet,xmlData text,createDate timestamp,updateDate timestamp);
create index if not exists idx_ics on tbl_ics(order_id,piece_id,frame_no);
create table if not exists tbl_configxml(Order_ID text,Order_No_Disp text,IP_ADRESS inet,xmlData text,createDate timestamp,updateDate timestamp);
create table if not exists tbl_print_outimage_info(Order_ID text,Order_No_Disp text,JOB_ID INT4,Print_No INT4,IP_ADRESS inet,xmlData text,createDate timestamp,updateDate timestamp);
create table if not exists tbl_saveimage_outimage_info(Order_ID text,Order_No_Disp text,JOB_ID INT4,Media_No INT4,IP_ADRESS inet,xmlData text,createDate timestamp,updateDate timestamp);
create index if not exists idx_SaveImage_Outimage_Info on tbl_saveimage_outimage_info(order_id,job_id,media_no);
create index if not exists idx_SaveImage_Outimage_Info2 on tbl_saveimage_outimage_info(order_id);
create table if not exists tbl_print_outimage_labelindex_info(Order_ID text,Order_No_Disp text,JOB_ID INT4,Print_No INT4,IP_ADRESS inet,xmlData text,createDate timestamp,updateDate timestamp);
create table if not exists tbl_order_counter(KeyValue text,Order_No_Disp text,Piece_ID INT4,EachKind text,Kind text,counter int4,Filler1 text,Filler2 text,Filler3 INT4,Filler4 INT4,IP_ADRESS inet,xmlData text,createDate timestamp,updateDate timestamp);
create index if not exists idx_order_counter1 on tbl_order_counter(keyvalue);
create index if not exists idx_order_counter2 on tbl_order_counter(keyvalue,eachkind);
create index if not exists idx_order_counter3 on tbl_order_counter(keyvalue,eachkind,kind);
create table if not exists tbl_orderdata(Order_ID text,Order_No_Disp text,imageSize INT8,Filler1 text,Filler2 text,Filler3 INT4,Filler4 INT4,IP_ADRESS inet,xmlData text,createDate timestamp,updateDate timestamp);
create index if not exists idx_orderdata on tbl_orderdata(order_id);
create table if not exists tbl_print_outimage_labelindex_info_disp(Order_ID text,Order_No_Disp text,JOB_ID INT4,Print_No INT4,IP_ADRESS inet,xmlData text,createDate timestamp,updateDate timestamp);
-- Not created by the controller: settings rows per order (XML in column 3, as tbl_configxml) ...
create table if not exists tbl_common_settings(Order_ID text,Order_No_Disp text,IP_ADRESS inet,xmlData text,createDate timestamp,updateDate timestamp);
create table if not exists tbl_printer_settings(Order_ID text,Order_No_Disp text,IP_ADRESS inet,xmlData text,createDate timestamp,updateDate timestamp);
create table if not exists tbl_scanner_info(Order_ID text,Order_No_Disp text,IP_ADRESS inet,xmlData text,createDate timestamp,updateDate timestamp);
-- ... order data (XML in column 8, as tbl_orderdata) and saved images (XML in column 7, as tbl_print_info).
create table if not exists tbl_orderdata_info(Order_ID text,Order_No_Disp text,imageSize INT8,Filler1 text,Filler2 text,Filler3 INT4,Filler4 INT4,IP_ADRESS inet,xmlData text,createDate timestamp,updateDate timestamp);
create table if not exists tbl_saveImage_info(Order_ID text,Order_No_Disp text,Piece_ID INT4,Judge_No INT4,ReplyNum INT4,ReplyAllNum INT4,IP_ADRESS inet,xmlData text,createDate timestamp,updateDate timestamp);
