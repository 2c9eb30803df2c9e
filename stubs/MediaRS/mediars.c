/*
 * Stand-in for MediaRS.dll, the NVR's native media-relay client library (built here as
 * libMediaRS.so), used for search and playback: InstantPlayer's NetCmd/NetFS and NVRClient's
 * NetSearchCmd. It connects over TCP to the media port of the NVR server (stubs/NvrServer,
 * Media.cs; MediaServer of system.xml), logs in, sends the playback and search commands and
 * hands the replies and the recorded frames to the program's callbacks, which run on a worker
 * thread of this library as they would with the real one.
 *
 * Frames on the wire (both ways): "|V4|", int32 length (little-endian) of what follows, int32
 * command code, 2 reserved bytes, then the payload.
 *   MEDIA_CMD_LOGIN   client: "<id>\0<pw>\0<process>\0"; server: "1" accepted, anything else refused
 *   MEDIA_CMD_RELAY   client: a command ("3101" + arguments); server: a reply, "<4-digit code>|"
 *                     then for codes above 3100 "<camera>|<packet>", else the packet. It goes to the
 *                     RelayCommand callback zero-terminated, the size counting the terminator.
 *                     An event row carries its thumbnail after the 128-byte text block.
 *   MEDIA_CMD_SELECT  client: uint32 mask of the channels whose data the program takes
 *   MEDIA_CMD_RECORD  server: a recorded frame, 52-byte header (byte 36: channel number) + data,
 *                     handed to the RelayRecordData callback with the channel counted from 0
 * The connect callback gives reason 1 when the login is accepted and 0 when the connection or
 * the login fails. A link that drops after login raises Disconnected; one closed by
 * DisconnectMediaServer does not.
 * Strings passed in are zero-terminated (the programs' P/Invoke classes convert char[]).
 */
#define MEDIA_CMD_LOGIN   0x02000001
#define MEDIA_CMD_RELAY   0x02000002
#define MEDIA_CMD_SELECT  0x02000003
#define MEDIA_CMD_RECORD  0x02000004
#define MAX_FRAME         (16 * 1024 * 1024)
#define HEADER_SIZE       52

#include "../Common/relaylink.h"

typedef void (*RelayRecordDataCB)(int sock, void *data, int size, int channel);

static volatile RelayRecordDataCB cb_record;

static void *session_thread(void *arg)
{
    int idx = (int)(intptr_t)arg;
    Session *s = &sessions[idx];
    char login[512];
    int n, cmd, len, fd;
    char *payload = NULL;

    fd = open_socket(s);
    pthread_mutex_lock(&table_lock);
    s->fd = fd;
    pthread_mutex_unlock(&table_lock);
    if (fd >= 0 && !s->closing) {
        n = snprintf(login, sizeof(login), "%s%c%s%c%s", s->id, 0, s->pw, 0, process_name) + 1;
        if (send_frame(fd, MEDIA_CMD_LOGIN, login, n) == 0
            && read_frame(fd, &cmd, &payload, &len) == 0
            && cmd == MEDIA_CMD_LOGIN && len >= 1 && payload[0] == '1')
            s->connected = 1;
        free(payload);
        payload = NULL;
    }
    if (!s->connected) {
        if (!s->closing && cb_connect)
            cb_connect(idx, 0);
        free_session(idx);
        return NULL;
    }
    if (!s->closing && cb_connect)
        cb_connect(idx, 1);

    while (read_frame(fd, &cmd, &payload, &len) == 0) {
        if (!s->closing) {
            if (cmd == MEDIA_CMD_RELAY && cb_relay)
                cb_relay(idx, payload, len + 1);
            else if (cmd == MEDIA_CMD_RECORD && len >= HEADER_SIZE && cb_record)
                cb_record(idx, payload, len, (unsigned char)payload[36] - 1);
        }
        free(payload);
        payload = NULL;
    }

    if (!s->closing && cb_disconnected)
        cb_disconnected(idx, 0);
    free_session(idx);
    return NULL;
}

void Open(void)
{
    static int opened;
    pthread_mutex_lock(&table_lock);
    if (!opened) {
        for (int i = 0; i < MAX_SESSIONS; i++) {
            sessions[i].fd = -1;
            pthread_mutex_init(&sessions[i].send_lock, NULL);
        }
        opened = 1;
    }
    pthread_mutex_unlock(&table_lock);
    find_process_name();
}

void SetCB_ConnectResult(ConnectResultCB cb) { cb_connect = cb; }
void SetCB_Disconnected(DisconnectedCB cb) { cb_disconnected = cb; }
void SetCB_RelayCommand(RelayCommandCB cb) { cb_relay = cb; }
void SetCB_RelayRecordData(RelayRecordDataCB cb) { cb_record = cb; }

int ConnectMediaServer(const char *ip, const char *id, const char *pw, unsigned int port)
{
    return start_session(ip, id, pw, port);
}

void DisconnectMediaServer(int sock)
{
    stop_session(sock);
}

int SendSelectChannel(int sock, unsigned int mask)
{
    uint32_t m = mask;
    return send_to(sock, MEDIA_CMD_SELECT, &m, 4);
}

int SendCommand(int sock, const char *data, int len)
{
    if (data == NULL)
        return -1;
    return send_to(sock, MEDIA_CMD_RELAY, data, len);
}
