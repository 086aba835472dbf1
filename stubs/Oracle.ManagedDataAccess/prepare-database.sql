-- Prepares a PostgreSQL database to stand in for an Oracle server behind the Oracle client
-- stand-in (prepare-database.sh runs it as the superuser; psql variable :owner names the role
-- that owns the database). It can run again on a prepared database.
-- orafce gives dual, sysdate(), nvl, decode, to_date, to_char and Oracle's DATE (oracle.date,
-- a timestamp(0)); this file adds what the code also reads: systimestamp, a few functions, the
-- clob/blob types, the roles and the data dictionary views, in upper case with Oracle's type names.
SET client_min_messages = warning;
CREATE EXTENSION IF NOT EXISTS orafce;

-- With oracle before pg_catalog a bare "date" is Oracle's DATE; tables go to public or to their
-- owner's schema, never to oracle. Oracle commits each statement on its own: no waiting on disk.
SELECT format('ALTER DATABASE %I SET search_path = public, oracle, sys, pg_catalog', current_database()) \gexec
SELECT format('ALTER DATABASE %I SET synchronous_commit = off', current_database()) \gexec
SET search_path = public, oracle, sys, pg_catalog;

CREATE SCHEMA IF NOT EXISTS sys;
GRANT USAGE ON SCHEMA sys TO PUBLIC;

DO $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_type WHERE typname = 'clob' AND typnamespace = 'public'::regnamespace) THEN
    CREATE DOMAIN public.clob AS text;
  END IF;
  IF NOT EXISTS (SELECT 1 FROM pg_type WHERE typname = 'nclob' AND typnamespace = 'public'::regnamespace) THEN
    CREATE DOMAIN public.nclob AS text;
  END IF;
  IF NOT EXISTS (SELECT 1 FROM pg_type WHERE typname = 'blob' AND typnamespace = 'public'::regnamespace) THEN
    CREATE DOMAIN public.blob AS bytea;
  END IF;
  IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = 'select_catalog_role') THEN
    CREATE ROLE select_catalog_role;
  END IF;
END $$;
SELECT format('GRANT select_catalog_role TO %I', :'owner') \gexec

-- Oracle turns text into the number a column takes (the rows of an XML document are text).
DO $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_cast WHERE castsource = 'text'::regtype AND casttarget = 'numeric'::regtype) THEN
    CREATE CAST (text AS numeric) WITH INOUT AS ASSIGNMENT;
  END IF;
END $$;

-- SELECT systimestamp FROM DUAL; the other column is that of Oracle's DUAL.
CREATE OR REPLACE VIEW public.dual AS
  SELECT 'X'::varchar(1) AS dummy, current_timestamp AS systimestamp;
GRANT SELECT ON public.dual TO PUBLIC;

CREATE OR REPLACE FUNCTION public.sys_extract_utc(timestamptz) RETURNS timestamp
  LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT $1 AT TIME ZONE 'UTC' $$;
CREATE OR REPLACE FUNCTION public.nls_upper(text) RETURNS text
  LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT upper($1) $$;
-- Oracle's FF (fractions of a second) is PostgreSQL's US.
CREATE OR REPLACE FUNCTION public.to_timestamp_tz(text, text) RETURNS timestamptz
  LANGUAGE sql STABLE STRICT AS $$ SELECT to_timestamp($1, regexp_replace($2, 'FF[1-9]?', 'US', 'gi')) $$;

-- Tablespaces are kept in a list of the stand-in's own: PostgreSQL's need a server directory.
CREATE TABLE IF NOT EXISTS sys.tablespaces (tablespace_name varchar(30) PRIMARY KEY, file_name varchar(512) NOT NULL);
INSERT INTO sys.tablespaces VALUES ('SYSTEM', '/var/lib/postgresql/oradata/system01.dbf'),
  ('USERS', '/var/lib/postgresql/oradata/users01.dbf') ON CONFLICT DO NOTHING;
-- CREATE TABLESPACE name DATAFILE 'file' ...
CREATE OR REPLACE FUNCTION sys.create_tablespace(name text, file text) RETURNS void
  LANGUAGE sql SECURITY DEFINER SET search_path = sys, pg_catalog
  AS $$ INSERT INTO sys.tablespaces VALUES (upper(name), file) $$;

-- CREATE USER name IDENTIFIED BY password: a login role with a schema of its name. Roles belong
-- to the whole cluster, so one that another database made is taken over with the new password.
CREATE OR REPLACE FUNCTION sys.create_user(name text, password text) RETURNS void
  LANGUAGE plpgsql AS $$
BEGIN
  IF EXISTS (SELECT 1 FROM pg_namespace WHERE nspname = lower(name)) THEN
    RAISE EXCEPTION 'user name ''%'' conflicts with another user or role name', upper(name)
      USING ERRCODE = 'duplicate_object';
  END IF;
  IF EXISTS (SELECT 1 FROM pg_roles WHERE rolname = lower(name)) THEN
    EXECUTE format('ALTER ROLE %I LOGIN PASSWORD %L', lower(name), password);
  ELSE
    EXECUTE format('CREATE ROLE %I LOGIN PASSWORD %L', lower(name), password);
  END IF;
  EXECUTE format('GRANT %I TO %I', lower(name), current_user);
  EXECUTE format('CREATE SCHEMA %I AUTHORIZATION %I', lower(name), lower(name));
END $$;

-- Oracle's name of a column type.
CREATE OR REPLACE FUNCTION sys.type_name(typ oid) RETURNS varchar
  LANGUAGE sql STABLE AS $$
  SELECT CASE
    WHEN t.typtype = 'd' AND t.typname IN ('clob', 'nclob', 'blob', 'date') THEN upper(t.typname)
    WHEN t.typname IN ('numeric', 'int2', 'int4', 'int8') THEN 'NUMBER'
    WHEN t.typname = 'varchar' THEN 'VARCHAR2'
    WHEN t.typname = 'bpchar' THEN 'CHAR'
    WHEN t.typname IN ('float4', 'float8') THEN 'FLOAT'
    WHEN t.typname = 'timestamptz' THEN 'TIMESTAMP(6) WITH TIME ZONE'
    WHEN t.typname = 'timestamp' THEN 'TIMESTAMP(6)'
    WHEN t.typname = 'text' THEN 'CLOB'
    WHEN t.typname = 'bytea' THEN 'BLOB'
    WHEN t.typname = 'xml' THEN 'XMLTYPE'
    ELSE upper(t.typname) END::varchar
  FROM pg_type t WHERE t.oid = typ $$;

-- The views are made anew each time.
DO $$
DECLARE v text;
BEGIN
  FOR v IN SELECT format('%I.%I', schemaname, viewname) FROM pg_views WHERE schemaname = 'sys' LOOP
    EXECUTE 'DROP VIEW IF EXISTS ' || v || ' CASCADE';
  END LOOP;
END $$;

-- The schemas of users: not PostgreSQL's, not the stand-in's, not an extension's.
CREATE VIEW sys.user_schemas AS
  SELECT n.oid, n.nspname FROM pg_namespace n
  WHERE n.nspname NOT LIKE 'pg\_%' AND n.nspname NOT IN ('information_schema', 'sys')
    AND NOT EXISTS (SELECT 1 FROM pg_depend d WHERE d.classid = 'pg_namespace'::regclass AND d.objid = n.oid AND d.deptype = 'e');
-- Each view scans the catalog once: the schemas are an array it is filtered by.
CREATE VIEW sys.all_tables AS
  SELECT upper(c.relnamespace::regnamespace::text)::varchar AS owner, upper(c.relname)::varchar AS table_name,
         'USERS'::varchar AS tablespace_name
  FROM pg_class c WHERE c.relkind IN ('r', 'p') AND c.relnamespace = ANY (ARRAY(SELECT oid FROM sys.user_schemas));
CREATE VIEW sys.all_views AS
  SELECT upper(c.relnamespace::regnamespace::text)::varchar AS owner, upper(c.relname)::varchar AS view_name
  FROM pg_class c WHERE c.relkind IN ('v', 'm') AND c.relnamespace = ANY (ARRAY(SELECT oid FROM sys.user_schemas));
CREATE VIEW sys.all_tab_columns AS
  SELECT upper(c.relnamespace::regnamespace::text)::varchar AS owner, upper(c.relname)::varchar AS table_name,
         upper(a.attname)::varchar AS column_name, sys.type_name(a.atttypid) AS data_type,
         CASE WHEN a.atttypid = 'numeric'::regtype AND a.atttypmod > 0 THEN ((a.atttypmod - 4) >> 16) & 65535
              WHEN a.atttypid IN ('float4'::regtype, 'float8'::regtype) THEN 126 END AS data_precision,
         CASE WHEN a.atttypid = 'numeric'::regtype AND a.atttypmod > 0 THEN (a.atttypmod - 4) & 65535
              WHEN a.atttypid IN ('int2'::regtype, 'int4'::regtype, 'int8'::regtype) THEN 0 END AS data_scale,
         CASE WHEN a.atttypid IN ('varchar'::regtype, 'bpchar'::regtype) AND a.atttypmod > 0 THEN a.atttypmod - 4 END AS char_col_decl_length,
         CASE WHEN a.attnotnull THEN 'N' ELSE 'Y' END::varchar AS nullable,
         a.attnum::int AS column_id,
         a.attidentity <> '' AS is_identity
  FROM pg_attribute a JOIN pg_class c ON c.oid = a.attrelid
  WHERE c.relkind IN ('r', 'p') AND a.attnum > 0 AND NOT a.attisdropped
    AND c.relnamespace = ANY (ARRAY(SELECT oid FROM sys.user_schemas));
CREATE VIEW sys.all_tab_identity_cols AS
  SELECT owner, table_name, column_name FROM sys.all_tab_columns WHERE is_identity;
-- An index named $ix at its end is one whose own name is a table's (the stand-in gives it that
-- name, as PostgreSQL keeps tables and indexes in one namespace).
CREATE VIEW sys.all_indexes AS
  SELECT upper(tc.relnamespace::regnamespace::text)::varchar AS owner,
         upper(CASE WHEN ic.relname LIKE '%$ix' THEN left(ic.relname, -3) ELSE ic.relname END)::varchar AS index_name,
         upper(tc.relnamespace::regnamespace::text)::varchar AS table_owner, upper(tc.relname)::varchar AS table_name,
         CASE WHEN i.indisunique THEN 'UNIQUE' ELSE 'NONUNIQUE' END::varchar AS uniqueness,
         'USERS'::varchar AS tablespace_name
  FROM pg_index i JOIN pg_class ic ON ic.oid = i.indexrelid JOIN pg_class tc ON tc.oid = i.indrelid
  WHERE tc.relnamespace = ANY (ARRAY(SELECT oid FROM sys.user_schemas));
-- One row a key column; an expression is named as Oracle names it (SYS_NC...$) and written as
-- Oracle writes it, FN("COL").
CREATE VIEW sys.all_ind_columns AS
  SELECT upper(tc.relnamespace::regnamespace::text)::varchar AS index_owner,
         upper(CASE WHEN ic.relname LIKE '%$ix' THEN left(ic.relname, -3) ELSE ic.relname END)::varchar AS index_name,
         upper(tc.relnamespace::regnamespace::text)::varchar AS table_owner, upper(tc.relname)::varchar AS table_name,
         CASE WHEN k.attnum = 0 THEN 'SYS_NC' || lpad(k.pos::text, 5, '0') || '$'
              ELSE upper(a.attname) END::varchar AS column_name,
         k.pos::int AS column_position,
         CASE WHEN i.indoption[k.pos - 1] & 1 = 1 THEN 'DESC' ELSE 'ASC' END::varchar AS descend,
         CASE WHEN k.attnum = 0 THEN upper(regexp_replace(pg_get_indexdef(i.indexrelid, k.pos::int, false),
              '\(\s*"?(\w+)"?\s*\)', '("\1")')) END::varchar AS column_expression
  FROM pg_index i JOIN pg_class ic ON ic.oid = i.indexrelid JOIN pg_class tc ON tc.oid = i.indrelid
  CROSS JOIN LATERAL unnest(i.indkey::int2[]) WITH ORDINALITY AS k(attnum, pos)
  LEFT JOIN pg_attribute a ON a.attrelid = i.indrelid AND a.attnum = k.attnum
  WHERE k.pos <= i.indnkeyatts AND tc.relnamespace = ANY (ARRAY(SELECT oid FROM sys.user_schemas));
CREATE VIEW sys.all_ind_expressions AS
  SELECT index_owner, index_name, table_owner, table_name, column_expression, column_position
  FROM sys.all_ind_columns WHERE column_expression IS NOT NULL;
CREATE VIEW sys.user_tablespaces AS SELECT tablespace_name FROM sys.tablespaces;
CREATE VIEW sys.dba_data_files AS SELECT file_name, tablespace_name FROM sys.tablespaces;
CREATE VIEW sys.database_properties AS
  SELECT * FROM (VALUES ('DEFAULT_PERMANENT_TABLESPACE'::varchar, 'USERS'::varchar),
    ('DEFAULT_TEMP_TABLESPACE', 'TEMP')) AS p(property_name, property_value);
-- Users are the login roles that own a schema of their name in this database.
CREATE VIEW sys.dba_users AS
  SELECT upper(r.rolname)::varchar AS username FROM pg_roles r JOIN pg_namespace n ON n.nspname = r.rolname
  WHERE r.rolcanlogin AND n.nspowner = r.oid;
CREATE VIEW sys.dba_roles AS
  SELECT upper(rolname)::varchar AS role FROM pg_roles WHERE NOT rolcanlogin AND rolname NOT LIKE 'pg\_%';
CREATE VIEW sys.dba_role_privs AS
  SELECT upper(m.rolname)::varchar AS grantee, upper(r.rolname)::varchar AS granted_role,
         CASE WHEN am.admin_option THEN 'YES' ELSE 'NO' END::varchar AS admin_option
  FROM pg_auth_members am JOIN pg_roles r ON r.oid = am.roleid JOIN pg_roles m ON m.oid = am.member;
-- A role that may create roles holds Oracle's DBA role and the system privileges the code asks for.
CREATE VIEW sys.user_role_privs AS
  SELECT upper(current_user)::varchar AS username, granted_role, admin_option FROM sys.dba_role_privs
  WHERE grantee = upper(current_user)
  UNION ALL
  SELECT upper(current_user)::varchar, 'DBA'::varchar, 'YES'::varchar
  FROM pg_roles WHERE rolname = current_user AND (rolsuper OR rolcreaterole);
CREATE VIEW sys.user_sys_privs AS
  SELECT upper(current_user)::varchar AS username, p.privilege::varchar, 'YES'::varchar AS admin_option
  FROM pg_roles r CROSS JOIN (VALUES ('ALTER ANY TABLE'), ('CREATE ANY INDEX'), ('CREATE ANY SEQUENCE'),
    ('CREATE ANY TABLE'), ('CREATE PROCEDURE'), ('CREATE ROLE'), ('CREATE SESSION'), ('CREATE TABLE'),
    ('CREATE TABLESPACE'), ('CREATE USER'), ('CREATE VIEW'), ('DELETE ANY TABLE'), ('DROP ANY INDEX'),
    ('GRANT ANY OBJECT PRIVILEGE'), ('GRANT ANY PRIVILEGE'), ('GRANT ANY ROLE'), ('INSERT ANY TABLE'),
    ('SELECT ANY SEQUENCE'), ('SELECT ANY TABLE'), ('UNLIMITED TABLESPACE'), ('UPDATE ANY TABLE')) AS p(privilege)
  WHERE r.rolname = current_user AND (r.rolsuper OR r.rolcreaterole);
CREATE VIEW sys.nls_database_parameters AS
  SELECT * FROM (VALUES ('NLS_CHARACTERSET'::varchar, 'AL32UTF8'::varchar), ('NLS_NCHAR_CHARACTERSET', 'AL16UTF16'),
    ('NLS_SORT', 'BINARY'), ('NLS_COMP', 'BINARY'), ('NLS_LANGUAGE', 'AMERICAN'), ('NLS_TERRITORY', 'AMERICA'))
    AS p(parameter, value);
GRANT SELECT ON ALL TABLES IN SCHEMA sys TO PUBLIC;
