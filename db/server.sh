#!/bin/bash
# Starts the local MariaDB server (standing in for SQL Server) if it isn't running, and makes
# the user that the connection strings name (siv/siv on localhost). Needs root (socket login).
set -e
if ! mysqladmin ping >/dev/null 2>&1; then
  mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
  (mysqld_safe --user=mysql >/dev/null 2>&1 &)
  for i in $(seq 60); do mysqladmin ping >/dev/null 2>&1 && break; sleep 1; done
fi
mysql -e "CREATE USER IF NOT EXISTS 'siv'@'localhost' IDENTIFIED BY 'siv'; GRANT ALL ON *.* TO 'siv'@'localhost'; FLUSH PRIVILEGES;"
