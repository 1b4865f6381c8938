# Outside services of the suite (sourced by the start script; needs RUN and ROOT set to
# absolute paths): slapd as the Active Directory stand-in (ldap://127.0.0.1:3890/), the
# SMTP stand-in (127.0.0.1:2525, mail in $RUN/mail) and the WeChat Work API stand-in
# (127.0.0.1:8091, messages in $RUN/qywx). Logs and pid files go to $RUN.

# services_wait_port <port> <name>: waits up to 15 s until 127.0.0.1:<port> accepts a connection.
services_wait_port() {
    for _ in $(seq 150); do
        (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0
        sleep 0.1
    done
    echo "$2 did not start on 127.0.0.1:$1 (see $RUN/$2.log)" >&2
    return 1
}

start_services() {
    mkdir -p "$RUN/ldap/data" "$RUN/mail" "$RUN/qywx"

    sed -e "s|@ROOT@|$ROOT|g" -e "s|@RUN@|$RUN|g" "$ROOT/stubs/ldap/slapd.conf" > "$RUN/ldap/slapd.conf"
    if [ ! -e "$RUN/ldap/data/data.mdb" ]; then
        slapadd -f "$RUN/ldap/slapd.conf" -l "$ROOT/stubs/ldap/seed.ldif" >> "$RUN/slapd.log" 2>&1 || return 1
    fi
    # -d stats: stay in the foreground (no fork) so that $! is slapd's pid; log to stderr.
    slapd -f "$RUN/ldap/slapd.conf" -h ldap://127.0.0.1:3890/ -d stats >> "$RUN/slapd.log" 2>&1 &
    echo $! > "$RUN/slapd.pid"
    services_wait_port 3890 slapd || return 1

    python3 "$ROOT/stubs/smtp/smtp_server.py" 2525 "$RUN/mail" >> "$RUN/smtp.log" 2>&1 &
    echo $! > "$RUN/smtp.pid"
    services_wait_port 2525 smtp || return 1

    python3 "$ROOT/stubs/qywx/qywx_server.py" 8091 "$ROOT/src/app_data/qywx_config.xml" "$RUN/qywx" >> "$RUN/qywx.log" 2>&1 &
    echo $! > "$RUN/qywx.pid"
    services_wait_port 8091 qywx || return 1
}

stop_services() {
    local name pid
    for name in qywx smtp slapd; do
        if [ -f "$RUN/$name.pid" ]; then
            pid=$(cat "$RUN/$name.pid")
            kill "$pid" 2>/dev/null
            for _ in $(seq 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.1; done
            rm -f "$RUN/$name.pid"
        fi
    done
}
