-- SQL Server stand-in for tests: helper objects it installs in each PostgreSQL database it serves.
-- Tables live in schema dbo; tsql holds functions, operators and aggregates that give SQL Server's meaning
-- and result types; sys and tsql_information_schema hold catalog views. search_path = dbo, tsql, public, pg_catalog.
CREATE EXTENSION IF NOT EXISTS citext SCHEMA public;
CREATE SCHEMA IF NOT EXISTS dbo;
CREATE SCHEMA IF NOT EXISTS tsql;
CREATE SCHEMA IF NOT EXISTS sys;
CREATE SCHEMA IF NOT EXISTS tsql_information_schema;
-- SQL Server converts 0/1 to bit on assignment
UPDATE pg_cast SET castcontext = 'a' WHERE castsource = 'int4'::regtype AND casttarget = 'bool'::regtype;

CREATE OR REPLACE FUNCTION tsql.getdate() RETURNS timestamp LANGUAGE sql STABLE AS $$ SELECT statement_timestamp()::timestamp(3) $$;
CREATE OR REPLACE FUNCTION tsql.getutcdate() RETURNS timestamp LANGUAGE sql STABLE AS $$ SELECT (statement_timestamp() AT TIME ZONE 'utc')::timestamp(3) $$;
CREATE OR REPLACE FUNCTION tsql.style_text(timestamp, text) RETURNS text LANGUAGE sql IMMUTABLE AS $$ SELECT to_char($1, $2) $$;
CREATE OR REPLACE FUNCTION tsql.style_text(text, text) RETURNS text LANGUAGE sql IMMUTABLE AS $$ SELECT $1 $$;

CREATE OR REPLACE FUNCTION tsql.datefirst() RETURNS int LANGUAGE sql STABLE AS $$ SELECT coalesce(nullif(current_setting('tsql.datefirst', true), '')::int, 7) $$;
CREATE OR REPLACE FUNCTION tsql.datepart(u text, d timestamp) RETURNS int LANGUAGE sql STABLE AS $$
  SELECT CASE u
    WHEN 'year' THEN extract(year FROM d) WHEN 'quarter' THEN extract(quarter FROM d) WHEN 'month' THEN extract(month FROM d)
    WHEN 'dayofyear' THEN extract(doy FROM d) WHEN 'day' THEN extract(day FROM d)
    WHEN 'weekday' THEN ((extract(isodow FROM d)::int - tsql.datefirst() + 7) % 7) + 1
    WHEN 'week' THEN (extract(doy FROM d)::int - 1 + ((extract(isodow FROM date_trunc('year', d))::int - tsql.datefirst() + 7) % 7)) / 7 + 1
    WHEN 'iso_week' THEN extract(week FROM d)
    WHEN 'hour' THEN extract(hour FROM d) WHEN 'minute' THEN extract(minute FROM d) WHEN 'second' THEN floor(extract(second FROM d))
    WHEN 'millisecond' THEN floor(extract(milliseconds FROM d))::int % 1000 WHEN 'microsecond' THEN floor(extract(microseconds FROM d))::int % 1000000
    WHEN 'nanosecond' THEN (floor(extract(microseconds FROM d))::int % 1000000) * 1000 END::int $$;
CREATE OR REPLACE FUNCTION tsql.datepart(u text, d text) RETURNS int LANGUAGE sql STABLE AS $$ SELECT tsql.datepart(u, d::timestamp) $$;
CREATE OR REPLACE FUNCTION tsql.datename(u text, d timestamp) RETURNS text LANGUAGE sql STABLE AS $$
  SELECT CASE u WHEN 'month' THEN trim(to_char(d, 'Month')) WHEN 'weekday' THEN trim(to_char(d, 'Day'))
    ELSE tsql.datepart(u, d)::text END $$;
CREATE OR REPLACE FUNCTION tsql.dateadd(u text, n float8, d timestamp) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE u
    WHEN 'year' THEN d + trunc(n) * interval '1 year' WHEN 'quarter' THEN d + trunc(n) * interval '3 months'
    WHEN 'month' THEN d + trunc(n) * interval '1 month' WHEN 'week' THEN d + trunc(n) * interval '7 days'
    WHEN 'hour' THEN d + trunc(n) * interval '1 hour' WHEN 'minute' THEN d + trunc(n) * interval '1 minute'
    WHEN 'second' THEN d + trunc(n) * interval '1 second' WHEN 'millisecond' THEN d + trunc(n) * interval '1 millisecond'
    WHEN 'microsecond' THEN d + trunc(n) * interval '1 microsecond'
    ELSE d + trunc(n) * interval '1 day' END $$;
CREATE OR REPLACE FUNCTION tsql.datediff(u text, a timestamp, b timestamp) RETURNS int LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE u
    WHEN 'year' THEN extract(year FROM b) - extract(year FROM a)
    WHEN 'quarter' THEN (extract(year FROM b) * 4 + extract(quarter FROM b)) - (extract(year FROM a) * 4 + extract(quarter FROM a))
    WHEN 'month' THEN (extract(year FROM b) * 12 + extract(month FROM b)) - (extract(year FROM a) * 12 + extract(month FROM a))
    WHEN 'week' THEN ((b::date - extract(dow FROM b)::int) - (a::date - extract(dow FROM a)::int)) / 7
    WHEN 'hour' THEN (extract(epoch FROM date_trunc('hour', b)) - extract(epoch FROM date_trunc('hour', a))) / 3600
    WHEN 'minute' THEN (extract(epoch FROM date_trunc('minute', b)) - extract(epoch FROM date_trunc('minute', a))) / 60
    WHEN 'second' THEN extract(epoch FROM date_trunc('second', b)) - extract(epoch FROM date_trunc('second', a))
    WHEN 'millisecond' THEN (extract(epoch FROM date_trunc('milliseconds', b)) - extract(epoch FROM date_trunc('milliseconds', a))) * 1000
    WHEN 'microsecond' THEN (extract(epoch FROM b) - extract(epoch FROM a)) * 1000000
    ELSE b::date - a::date END::int $$;

CREATE OR REPLACE FUNCTION tsql.len(text) RETURNS int LANGUAGE sql IMMUTABLE AS $$ SELECT length(rtrim($1)) $$;
CREATE OR REPLACE FUNCTION tsql.datalength(text) RETURNS int LANGUAGE sql IMMUTABLE AS $$ SELECT octet_length($1) $$;
CREATE OR REPLACE FUNCTION tsql.datalength(bytea) RETURNS int LANGUAGE sql IMMUTABLE AS $$ SELECT octet_length($1) $$;
CREATE OR REPLACE FUNCTION tsql.charindex(text, text) RETURNS int LANGUAGE sql IMMUTABLE AS $$ SELECT strpos(lower($2), lower($1)) $$;
CREATE OR REPLACE FUNCTION tsql.charindex(text, text, int) RETURNS int LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE WHEN strpos(lower(substr($2, greatest($3, 1))), lower($1)) = 0 THEN 0 ELSE strpos(lower(substr($2, greatest($3, 1))), lower($1)) + greatest($3, 1) - 1 END $$;
CREATE OR REPLACE FUNCTION tsql.space(int) RETURNS text LANGUAGE sql IMMUTABLE AS $$ SELECT repeat(' ', $1) $$;
CREATE OR REPLACE FUNCTION tsql.stuff(text, int, int, text) RETURNS text LANGUAGE sql IMMUTABLE AS $$ SELECT overlay($1 placing coalesce($4, '') from $2 for $3) $$;
CREATE OR REPLACE FUNCTION tsql.quotename(text, text DEFAULT '[') RETURNS text LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE WHEN $2 = '[' THEN '[' || replace($1, ']', ']]') || ']' ELSE $2 || replace($1, $2, $2 || $2) || $2 END $$;
CREATE OR REPLACE FUNCTION tsql.square(float8) RETURNS float8 LANGUAGE sql IMMUTABLE AS $$ SELECT $1 * $1 $$;
CREATE OR REPLACE FUNCTION tsql.round(float8, int) RETURNS float8 LANGUAGE sql IMMUTABLE AS $$ SELECT round($1::numeric, $2)::float8 $$;
CREATE OR REPLACE FUNCTION tsql.round(numeric, int, int) RETURNS numeric LANGUAGE sql IMMUTABLE AS $$ SELECT CASE WHEN $3 = 0 THEN round($1, $2) ELSE trunc($1, $2) END $$;
CREATE OR REPLACE FUNCTION tsql.eomonth(timestamp) RETURNS date LANGUAGE sql IMMUTABLE AS $$ SELECT (date_trunc('month', $1) + interval '1 month - 1 day')::date $$;
CREATE OR REPLACE FUNCTION tsql.datefromparts(int, int, int) RETURNS date LANGUAGE sql IMMUTABLE AS $$ SELECT make_date($1, $2, $3) $$;
CREATE OR REPLACE FUNCTION tsql.isnumeric(text) RETURNS int LANGUAGE sql IMMUTABLE AS $$ SELECT CASE WHEN $1 ~ '^\s*[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?\s*$' THEN 1 ELSE 0 END $$;
CREATE OR REPLACE FUNCTION tsql.char(int) RETURNS text LANGUAGE sql IMMUTABLE AS $$ SELECT chr($1) $$;
CREATE OR REPLACE FUNCTION tsql.nchar(int) RETURNS text LANGUAGE sql IMMUTABLE AS $$ SELECT chr($1) $$;
CREATE OR REPLACE FUNCTION tsql.unicode(text) RETURNS int LANGUAGE sql IMMUTABLE AS $$ SELECT ascii($1) $$;

CREATE OR REPLACE FUNCTION tsql.db_id(text DEFAULT NULL) RETURNS int LANGUAGE sql STABLE AS $$
  SELECT oid::int FROM pg_database WHERE datname = lower(coalesce($1, current_database())) $$;
CREATE OR REPLACE FUNCTION tsql.db_name(int DEFAULT NULL) RETURNS text LANGUAGE sql STABLE AS $$
  SELECT datname::text FROM pg_database WHERE $1 IS NULL AND datname = current_database() OR oid = $1 $$;
CREATE OR REPLACE FUNCTION tsql.has_dbaccess(text) RETURNS int LANGUAGE sql STABLE AS $$
  SELECT CASE WHEN tsql.db_id($1) IS NULL THEN NULL ELSE 1 END $$;
CREATE OR REPLACE FUNCTION tsql.object_id(text, text DEFAULT NULL) RETURNS int LANGUAGE sql STABLE AS $$
  SELECT CASE WHEN position('.' in n) = 0 THEN to_regclass('dbo.' || quote_ident(n)) ELSE to_regclass(
    quote_ident(split_part(n, '.', 1)) || '.' || quote_ident(substr(n, position('.' in n) + 1))) END::oid::int
  FROM (SELECT lower(replace(replace(regexp_replace($1, '^[^.]*\.(?=[^.]*\.)', ''), '[', ''), ']', '')) AS n) s $$;
CREATE OR REPLACE FUNCTION tsql.object_name(int) RETURNS text LANGUAGE sql STABLE AS $$
  SELECT coalesce(obj_description($1::oid, 'pg_class'), relname::text) FROM pg_class WHERE oid = $1::oid $$;
CREATE OR REPLACE FUNCTION tsql.objectproperty(int, text) RETURNS int LANGUAGE sql STABLE AS $$
  SELECT CASE lower($2) WHEN 'isusertable' THEN (relkind = 'r')::int WHEN 'isview' THEN (relkind = 'v')::int ELSE 0 END FROM pg_class WHERE oid = $1::oid $$;
CREATE OR REPLACE FUNCTION tsql.col_name(int, int) RETURNS text LANGUAGE sql STABLE AS $$
  SELECT coalesce(col_description($1::oid, $2), attname::text) FROM pg_attribute WHERE attrelid = $1::oid AND attnum = $2 $$;
CREATE OR REPLACE FUNCTION tsql.serverproperty(text) RETURNS text LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE lower($1) WHEN 'productversion' THEN '11.0.2100.60' WHEN 'productlevel' THEN 'RTM' WHEN 'edition' THEN 'Developer Edition (64-bit)'
    WHEN 'engineedition' THEN '3' WHEN 'servername' THEN 'STANDIN' WHEN 'machinename' THEN 'STANDIN' WHEN 'collation' THEN 'SQL_Latin1_General_CP1_CI_AS'
    WHEN 'isfulltextinstalled' THEN '0' WHEN 'isintegratedsecurityonly' THEN '0' WHEN 'islocaldb' THEN '0' ELSE NULL END $$;
CREATE OR REPLACE FUNCTION tsql.databasepropertyex(text, text) RETURNS text LANGUAGE sql STABLE AS $$
  SELECT CASE lower($2) WHEN 'collation' THEN 'SQL_Latin1_General_CP1_CI_AS' WHEN 'status' THEN 'ONLINE' WHEN 'updateability' THEN 'READ_WRITE' ELSE NULL END
  WHERE tsql.db_id($1) IS NOT NULL $$;
CREATE OR REPLACE FUNCTION tsql.scope_identity() RETURNS numeric(38,0) LANGUAGE plpgsql VOLATILE AS $$
  BEGIN RETURN lastval(); EXCEPTION WHEN others THEN RETURN NULL; END $$;
CREATE OR REPLACE FUNCTION tsql.ident_current(text) RETURNS numeric(38,0) LANGUAGE plpgsql VOLATILE AS $$
  DECLARE s text; v bigint;
  BEGIN
    SELECT pg_get_serial_sequence(c.oid::regclass::text, a.attname) INTO s FROM pg_attribute a JOIN pg_class c ON c.oid = a.attrelid
      WHERE c.oid = tsql.object_id($1)::oid AND a.attidentity <> '' LIMIT 1;
    IF s IS NULL THEN RETURN NULL; END IF;
    EXECUTE 'SELECT last_value FROM ' || s INTO v;
    RETURN v;
  END $$;
CREATE OR REPLACE FUNCTION tsql.schema_name(int DEFAULT NULL) RETURNS text LANGUAGE sql IMMUTABLE AS $$ SELECT 'dbo'::text $$;
CREATE OR REPLACE FUNCTION tsql.user_name(int DEFAULT NULL) RETURNS text LANGUAGE sql IMMUTABLE AS $$ SELECT 'dbo'::text $$;
CREATE OR REPLACE FUNCTION tsql.suser_sname() RETURNS text LANGUAGE sql IMMUTABLE AS $$ SELECT 'sa'::text $$;
CREATE OR REPLACE FUNCTION tsql.suser_name() RETURNS text LANGUAGE sql IMMUTABLE AS $$ SELECT 'sa'::text $$;
CREATE OR REPLACE FUNCTION tsql.is_srvrolemember(text, text DEFAULT NULL) RETURNS int LANGUAGE sql IMMUTABLE AS $$ SELECT 1 $$;
CREATE OR REPLACE FUNCTION tsql.is_member(text) RETURNS int LANGUAGE sql IMMUTABLE AS $$ SELECT 1 $$;
CREATE OR REPLACE FUNCTION tsql.host_name() RETURNS text LANGUAGE sql IMMUTABLE AS $$ SELECT 'localhost'::text $$;
CREATE OR REPLACE FUNCTION tsql.app_name() RETURNS text LANGUAGE sql IMMUTABLE AS $$ SELECT ''::text $$;

-- SQL Server's result types for aggregates over integers
CREATE OR REPLACE FUNCTION tsql.int_avg_final(int8[]) RETURNS int LANGUAGE sql IMMUTABLE AS $$ SELECT CASE WHEN $1[1] = 0 THEN NULL ELSE ($1[2] / $1[1])::int END $$;
CREATE OR REPLACE FUNCTION tsql.int2_sum(int, int2) RETURNS int LANGUAGE sql IMMUTABLE AS $$ SELECT coalesce($1, 0) + $2 $$;
CREATE OR REPLACE AGGREGATE tsql.sum(int4) (sfunc = int4pl, stype = int4, combinefunc = int4pl, parallel = safe);
CREATE OR REPLACE AGGREGATE tsql.sum(int2) (sfunc = tsql.int2_sum, stype = int4, strict = true);
CREATE OR REPLACE AGGREGATE tsql.sum(int8) (sfunc = int8pl, stype = int8, combinefunc = int8pl, parallel = safe);
CREATE OR REPLACE AGGREGATE tsql.avg(int4) (sfunc = int4_avg_accum, stype = int8[], finalfunc = tsql.int_avg_final, initcond = '{0,0}');
CREATE OR REPLACE FUNCTION tsql.num_avg_acc(numeric[], numeric) RETURNS numeric[] LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE WHEN $2 IS NULL THEN $1 ELSE ARRAY[$1[1] + $2, $1[2] + 1, greatest($1[3], scale($2))] END $$;
CREATE OR REPLACE FUNCTION tsql.num_avg_final(numeric[]) RETURNS numeric LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE WHEN $1[2] = 0 THEN NULL ELSE round($1[1] / $1[2], greatest(6, $1[3])::int) END $$;
CREATE OR REPLACE AGGREGATE tsql.avg(numeric) (sfunc = tsql.num_avg_acc, stype = numeric[], finalfunc = tsql.num_avg_final, initcond = '{0,0,0}');
CREATE OR REPLACE AGGREGATE tsql.avg(int2) (sfunc = int2_avg_accum, stype = int8[], finalfunc = tsql.int_avg_final, initcond = '{0,0}');

-- operators for T-SQL's implicit conversions
CREATE OR REPLACE FUNCTION tsql.bool_eq_int(boolean, int) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$ SELECT $1 = ($2 <> 0) $$;
CREATE OR REPLACE FUNCTION tsql.bool_ne_int(boolean, int) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$ SELECT $1 <> ($2 <> 0) $$;
CREATE OR REPLACE FUNCTION tsql.int_eq_bool(int, boolean) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$ SELECT $2 = ($1 <> 0) $$;
CREATE OR REPLACE FUNCTION tsql.int_ne_bool(int, boolean) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$ SELECT $2 <> ($1 <> 0) $$;
CREATE OR REPLACE FUNCTION tsql.isnull(anycompatible, anycompatible) RETURNS anycompatible LANGUAGE sql IMMUTABLE AS $$ SELECT coalesce($1, $2) $$;
CREATE OR REPLACE FUNCTION tsql.isnull(boolean, int) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$ SELECT coalesce($1, $2 <> 0) $$;
CREATE OR REPLACE FUNCTION tsql.is_empty(text) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$ SELECT $1 = '' $$;
CREATE OR REPLACE FUNCTION tsql.is_empty(timestamp) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$ SELECT $1 = TIMESTAMP '1900-01-01' $$;
CREATE OR REPLACE FUNCTION tsql.is_empty(int) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$ SELECT $1 = 0 $$;
CREATE OR REPLACE FUNCTION tsql.concat(text, text) RETURNS text LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT $1 || $2 $$;
CREATE OR REPLACE FUNCTION tsql.ts_plus_days(timestamp, int) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $$ SELECT $1 + $2 * interval '1 day' $$;
CREATE OR REPLACE FUNCTION tsql.ts_minus_days(timestamp, int) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $$ SELECT $1 - $2 * interval '1 day' $$;
CREATE OR REPLACE FUNCTION tsql.ts_plus_days(timestamp, numeric) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $$ SELECT $1 + $2 * interval '1 day' $$;
CREATE OR REPLACE FUNCTION tsql.ts_minus_days(timestamp, numeric) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $$ SELECT $1 - $2 * interval '1 day' $$;
CREATE OR REPLACE FUNCTION tsql.text_eq_int(text, int) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$ SELECT $1::int = $2 $$;
CREATE OR REPLACE FUNCTION tsql.text_ne_int(text, int) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$ SELECT $1::int <> $2 $$;
CREATE OR REPLACE FUNCTION tsql.text_lt_int(text, int) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$ SELECT $1::int < $2 $$;
CREATE OR REPLACE FUNCTION tsql.text_gt_int(text, int) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$ SELECT $1::int > $2 $$;
CREATE OR REPLACE FUNCTION tsql.int_eq_text(int, text) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$ SELECT $1 = $2::int $$;
CREATE OR REPLACE FUNCTION tsql.int_ne_text(int, text) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$ SELECT $1 <> $2::int $$;
DO $$
DECLARE o text[];
BEGIN
  FOREACH o SLICE 1 IN ARRAY ARRAY[
    ['=', 'boolean', 'int', 'tsql.bool_eq_int'], ['<>', 'boolean', 'int', 'tsql.bool_ne_int'],
    ['=', 'int', 'boolean', 'tsql.int_eq_bool'], ['<>', 'int', 'boolean', 'tsql.int_ne_bool'],
    ['+', 'text', 'text', 'tsql.concat'],
    ['+', 'timestamp', 'int', 'tsql.ts_plus_days'], ['-', 'timestamp', 'int', 'tsql.ts_minus_days'],
    ['+', 'timestamp', 'numeric', 'tsql.ts_plus_days'], ['-', 'timestamp', 'numeric', 'tsql.ts_minus_days'],
    ['=', 'text', 'int', 'tsql.text_eq_int'], ['<>', 'text', 'int', 'tsql.text_ne_int'],
    ['<', 'text', 'int', 'tsql.text_lt_int'], ['>', 'text', 'int', 'tsql.text_gt_int'],
    ['=', 'int', 'text', 'tsql.int_eq_text'], ['<>', 'int', 'text', 'tsql.int_ne_text']]
  LOOP
    IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = o[1] AND oprnamespace = 'tsql'::regnamespace
                   AND oprleft = o[2]::regtype AND oprright = o[3]::regtype) THEN
      EXECUTE format('CREATE OPERATOR tsql.%s (LEFTARG = %s, RIGHTARG = %s, FUNCTION = %s)', o[1], o[2], o[3], o[4]);
    END IF;
  END LOOP;
END $$;

-- catalog views; names are given back with the spelling the DDL used (kept as comments)
DROP VIEW IF EXISTS tsql.sysobjects, sys.tables, sys.views, sys.objects, sys.databases, sys.schemas, sys.columns,
  sys.default_constraints, sys.foreign_keys, sys.indexes, tsql_information_schema.views, tsql_information_schema.tables,
  tsql_information_schema.columns, tsql_information_schema.schemata, tsql_information_schema.routines;
CREATE OR REPLACE VIEW sys.databases AS
  SELECT datname::citext AS name, oid::int AS database_id, 'SQL_Latin1_General_CP1_CI_AS'::text AS collation_name,
         0 AS state, 'ONLINE'::text AS state_desc, 110 AS compatibility_level, false AS is_read_only
  FROM pg_database WHERE NOT datistemplate AND datname <> 'postgres';
CREATE OR REPLACE VIEW sys.schemas AS
  SELECT nspname::citext AS name, oid::int AS schema_id FROM pg_namespace WHERE nspname = 'dbo';
CREATE OR REPLACE VIEW sys.objects AS
  SELECT coalesce(obj_description(c.oid, 'pg_class'), c.relname)::citext AS name, c.oid::int AS object_id, n.oid::int AS schema_id,
         (CASE c.relkind WHEN 'r' THEN 'U' WHEN 'v' THEN 'V' ELSE 'IT' END)::citext AS type, 0 AS parent_object_id
  FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace WHERE n.nspname = 'dbo' AND c.relkind IN ('r', 'v');
CREATE OR REPLACE VIEW sys.tables AS SELECT * FROM sys.objects WHERE type = 'U';
CREATE OR REPLACE VIEW sys.views AS SELECT * FROM sys.objects WHERE type = 'V';
CREATE OR REPLACE VIEW sys.columns AS
  SELECT a.attrelid::int AS object_id, coalesce(col_description(a.attrelid, a.attnum), a.attname)::citext AS name, a.attnum::int AS column_id,
         NOT a.attnotnull AS is_nullable, a.attidentity <> '' AS is_identity
  FROM pg_attribute a JOIN pg_class c ON c.oid = a.attrelid JOIN pg_namespace n ON n.oid = c.relnamespace
  WHERE n.nspname = 'dbo' AND a.attnum > 0 AND NOT a.attisdropped;
CREATE OR REPLACE VIEW sys.default_constraints AS
  SELECT NULL::citext AS name, 0 AS object_id, 0 AS parent_object_id, 0 AS parent_column_id, NULL::text AS definition WHERE false;
CREATE OR REPLACE VIEW sys.foreign_keys AS
  SELECT conname::citext AS name, oid::int AS object_id, conrelid::int AS parent_object_id, confrelid::int AS referenced_object_id
  FROM pg_constraint WHERE contype = 'f' AND connamespace = 'dbo'::regnamespace;
CREATE OR REPLACE VIEW sys.indexes AS
  SELECT ic.relname::citext AS name, i.indrelid::int AS object_id, i.indisprimary AS is_primary_key, i.indisunique AS is_unique
  FROM pg_index i JOIN pg_class ic ON ic.oid = i.indexrelid JOIN pg_class c ON c.oid = i.indrelid WHERE c.relnamespace = 'dbo'::regnamespace;
CREATE OR REPLACE VIEW tsql.sysobjects AS SELECT name, object_id AS id, type AS xtype FROM sys.objects;
CREATE OR REPLACE VIEW tsql_information_schema.tables AS
  SELECT current_database()::citext AS table_catalog, n.nspname::citext AS table_schema,
         coalesce(obj_description(c.oid, 'pg_class'), c.relname)::citext AS table_name,
         (CASE c.relkind WHEN 'r' THEN 'BASE TABLE' ELSE 'VIEW' END)::citext AS table_type
  FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace WHERE n.nspname = 'dbo' AND c.relkind IN ('r', 'v');
CREATE OR REPLACE VIEW tsql_information_schema.views AS SELECT table_catalog, table_schema, table_name FROM tsql_information_schema.tables WHERE table_type = 'VIEW';
CREATE OR REPLACE VIEW tsql_information_schema.columns AS
  SELECT current_database()::citext AS table_catalog, 'dbo'::citext AS table_schema,
         coalesce(obj_description(('dbo.' || quote_ident(c.table_name))::regclass, 'pg_class'), c.table_name)::citext AS table_name,
         coalesce(col_description(('dbo.' || quote_ident(c.table_name))::regclass, c.ordinal_position::int), c.column_name)::citext AS column_name,
         c.ordinal_position::int AS ordinal_position, c.column_default::text AS column_default, c.is_nullable::citext AS is_nullable,
         (CASE c.udt_name WHEN 'int4' THEN 'int' WHEN 'int8' THEN 'bigint' WHEN 'int2' THEN 'smallint' WHEN 'bool' THEN 'bit'
            WHEN 'numeric' THEN 'decimal' WHEN 'float8' THEN 'float' WHEN 'float4' THEN 'real' WHEN 'uuid' THEN 'uniqueidentifier'
            WHEN 'bytea' THEN 'varbinary' WHEN 'date' THEN 'date' WHEN 'time' THEN 'time'
            WHEN 'timestamp' THEN CASE WHEN c.datetime_precision = 3 THEN 'datetime' ELSE 'datetime2' END ELSE 'nvarchar' END)::citext AS data_type,
         c.character_maximum_length::int AS character_maximum_length,
         c.numeric_precision::int AS numeric_precision, c.numeric_scale::int AS numeric_scale
  FROM information_schema.columns c WHERE c.table_schema = 'dbo';
CREATE OR REPLACE VIEW tsql_information_schema.schemata AS SELECT current_database()::citext AS catalog_name, 'dbo'::citext AS schema_name;
CREATE OR REPLACE VIEW tsql_information_schema.routines AS SELECT NULL::citext AS routine_name, NULL::citext AS routine_schema, NULL::citext AS routine_type WHERE false;

-- stored procedures: CREATE PROCEDURE keeps the name, parameters and T-SQL body here; EXEC runs the body
CREATE TABLE IF NOT EXISTS tsql.procedures (name text PRIMARY KEY, params text NOT NULL, body text NOT NULL);
