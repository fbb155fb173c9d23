#!/usr/bin/env bash
# Starts the MariaDB server that stands in here for SQL Server (see README), and makes, where
# missing, the zalvovia database, its login zalvovia/zalvovia and the Item table of stubs/Item.sql.
set -e
cd "$(dirname "$0")"

mariadb-admin ping >/dev/null 2>&1 || service mariadb start

mariadb <<'SQL'
CREATE DATABASE IF NOT EXISTS zalvovia;
CREATE USER IF NOT EXISTS 'zalvovia'@'localhost' IDENTIFIED BY 'zalvovia';
CREATE USER IF NOT EXISTS 'zalvovia'@'127.0.0.1' IDENTIFIED BY 'zalvovia';
GRANT ALL ON zalvovia.* TO 'zalvovia'@'localhost', 'zalvovia'@'127.0.0.1';
SQL
mariadb zalvovia < Item.sql
