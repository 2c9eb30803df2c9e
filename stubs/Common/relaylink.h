/*
 * Shared part of the native relay-client stand-ins libNetRS.so (stubs/NetRS/netrs.c) and
 * libMediaRS.so (stubs/MediaRS/mediars.c), included by both: the TCP link to the NVR server
 * (stubs/NvrServer), its "|V4|" framing, the session table and the per-session reader thread's
 * helpers. The including file defines MAX_FRAME and its own session_thread before/after this.
 *
 * Frames on the wire (both ways): "|V4|", int32 length (little-endian) of what follows, int32
 * command code, 2 reserved bytes, then the payload.
 */
#include <arpa/inet.h>
#include <netinet/in.h>
#include <netinet/tcp.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <time.h>
#include <unistd.h>

#define MAX_SESSIONS     64

typedef void (*ConnectResultCB)(int sock, int reason);
typedef void (*DisconnectedCB)(int sock, int reason);
typedef void (*RelayCommandCB)(int sock, char *data, int size);

typedef struct {
    int used;
    int fd;              /* -1 until connected */
    int closing;         /* set by the program's disconnect call: no Disconnected callback */
    int connected;       /* login accepted */
    char ip[64];
    char id[128];
    char pw[128];
    unsigned int port;
    pthread_mutex_t send_lock;
} Session;

static Session sessions[MAX_SESSIONS];
static pthread_mutex_t table_lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t table_cond = PTHREAD_COND_INITIALIZER;
static volatile ConnectResultCB cb_connect;
static volatile DisconnectedCB cb_disconnected;
static volatile RelayCommandCB cb_relay;
static char process_name[128];

static int write_all(int fd, const void *buf, size_t len)
{
    const char *p = buf;
    while (len > 0) {
        ssize_t n = send(fd, p, len, MSG_NOSIGNAL);
        if (n <= 0)
            return -1;
        p += n;
        len -= (size_t)n;
    }
    return 0;
}

static int read_all(int fd, void *buf, size_t len)
{
    char *p = buf;
    while (len > 0) {
        ssize_t n = recv(fd, p, len, 0);
        if (n <= 0)
            return -1;
        p += n;
        len -= (size_t)n;
    }
    return 0;
}

static int send_frame(int fd, int cmd, const void *payload, int len)
{
    size_t total = 4 + 4 + 4 + 2 + (size_t)len;
    char *buf = malloc(total);
    int32_t flen = 4 + 2 + len;
    int32_t fcmd = cmd;
    int rc;
    if (buf == NULL)
        return -1;
    memcpy(buf, "|V4|", 4);
    memcpy(buf + 4, &flen, 4);   /* little-endian hosts only, as the NVR's own frames */
    memcpy(buf + 8, &fcmd, 4);
    buf[12] = 0;
    buf[13] = 0;
    if (len > 0)
        memcpy(buf + 14, payload, (size_t)len);
    rc = write_all(fd, buf, total);
    free(buf);
    return rc;
}

/* Reads one frame; *payload is malloc'd with a terminating zero. Returns 0 or -1. */
static int read_frame(int fd, int *cmd, char **payload, int *len)
{
    char head[8];
    int32_t flen, fcmd;
    char reserved[2];
    if (read_all(fd, head, 8) < 0 || memcmp(head, "|V4|", 4) != 0)
        return -1;
    memcpy(&flen, head + 4, 4);
    if (flen < 6 || flen > MAX_FRAME)
        return -1;
    if (read_all(fd, &fcmd, 4) < 0 || read_all(fd, reserved, 2) < 0)
        return -1;
    *len = flen - 6;
    *payload = malloc((size_t)*len + 1);
    if (*payload == NULL)
        return -1;
    if (*len > 0 && read_all(fd, *payload, (size_t)*len) < 0) {
        free(*payload);
        *payload = NULL;   /* the caller frees what it holds */
        return -1;
    }
    (*payload)[*len] = 0;
    *cmd = fcmd;
    return 0;
}

static void free_session(int idx)
{
    pthread_mutex_lock(&table_lock);
    if (sessions[idx].fd >= 0)
        close(sessions[idx].fd);
    sessions[idx].fd = -1;
    sessions[idx].used = 0;
    sessions[idx].connected = 0;
    pthread_cond_broadcast(&table_cond);
    pthread_mutex_unlock(&table_lock);
}

static int open_socket(Session *s)
{
    struct sockaddr_in addr;
    int fd = socket(AF_INET, SOCK_STREAM, 0);
    int one = 1;
    if (fd < 0)
        return -1;
    memset(&addr, 0, sizeof(addr));
    addr.sin_family = AF_INET;
    addr.sin_port = htons((uint16_t)s->port);
    if (inet_pton(AF_INET, s->ip, &addr.sin_addr) != 1 || connect(fd, (struct sockaddr *)&addr, sizeof(addr)) < 0) {
        close(fd);
        return -1;
    }
    setsockopt(fd, IPPROTO_TCP, TCP_NODELAY, &one, sizeof(one));
    return fd;
}

static void find_process_name(void)
{
    /* The program's own name as the server lists and logs it: the first argument ending in
     * ".exe" (a program run by mono), else the executable's name. */
    char buf[4096];
    size_t n = 0;
    FILE *f = fopen("/proc/self/cmdline", "rb");
    process_name[0] = 0;
    if (f != NULL) {
        n = fread(buf, 1, sizeof(buf) - 1, f);
        fclose(f);
    }
    buf[n] = 0;
    for (size_t i = 0; i < n; i += strlen(buf + i) + 1) {
        const char *arg = buf + i;
        size_t l = strlen(arg);
        if (l > 4 && strcmp(arg + l - 4, ".exe") == 0) {
            const char *base = strrchr(arg, '/');
            snprintf(process_name, sizeof(process_name), "%s", base ? base + 1 : arg);
            return;
        }
    }
    f = fopen("/proc/self/comm", "r");
    if (f != NULL) {
        if (fgets(process_name, sizeof(process_name), f) != NULL)
            process_name[strcspn(process_name, "\n")] = 0;
        fclose(f);
    }
}

/* Defined by the including file: connects, logs in and hands the frames to its callbacks. */
static void *session_thread(void *arg);

/* Starts connecting and returns the session index at once; the result comes through the
 * connect callback. -1 when no session is free. */
static int start_session(const char *ip, const char *id, const char *pw, unsigned int port)
{
    int idx = -1;
    pthread_t th;
    pthread_mutex_lock(&table_lock);
    for (int i = 0; i < MAX_SESSIONS; i++) {
        if (!sessions[i].used) {
            idx = i;
            break;
        }
    }
    if (idx >= 0) {
        Session *s = &sessions[idx];
        s->used = 1;
        s->fd = -1;
        s->closing = 0;
        s->connected = 0;
        snprintf(s->ip, sizeof(s->ip), "%s", ip ? ip : "");
        snprintf(s->id, sizeof(s->id), "%s", id ? id : "");
        snprintf(s->pw, sizeof(s->pw), "%s", pw ? pw : "");
        s->port = port;
        if (pthread_create(&th, NULL, session_thread, (void *)(intptr_t)idx) != 0) {
            s->used = 0;
            idx = -1;
        } else {
            pthread_detach(th);
        }
    }
    pthread_mutex_unlock(&table_lock);
    return idx;
}

static void stop_session(int sock)
{
    if (sock < 0 || sock >= MAX_SESSIONS)
        return;
    pthread_mutex_lock(&table_lock);
    if (sessions[sock].used) {
        sessions[sock].closing = 1;
        if (sessions[sock].fd >= 0)
            shutdown(sessions[sock].fd, SHUT_RDWR);
    }
    pthread_mutex_unlock(&table_lock);
}

static int send_to(int sock, int cmd, const void *data, int len)
{
    Session *s;
    int fd, rc;
    if (sock < 0 || sock >= MAX_SESSIONS || len < 0)
        return -1;
    s = &sessions[sock];
    pthread_mutex_lock(&table_lock);
    fd = (s->used && s->connected && !s->closing) ? s->fd : -1;
    pthread_mutex_unlock(&table_lock);
    if (fd < 0)
        return -1;
    pthread_mutex_lock(&s->send_lock);
    rc = send_frame(fd, cmd, data, len);
    pthread_mutex_unlock(&s->send_lock);
    return rc < 0 ? -1 : len;
}
