/*
 * Stand-in for the USB speech microphone and for hidapi (libhidapi-hidraw.so.0), for running and
 * testing the program without the device. It exports, with hidapi's ABI, the hidapi calls the
 * Linux HID classes make, and acts as one attached device (vendor 0x1773, serial "SN0001") whose
 * state lives in memory:
 *  - normal mode, product 0x7001: a vendor interface (usage page 0xFF00, path "stub:0") and a
 *    joystick interface (usage page 0x0001, "stub:1"). 64-byte vendor commands: version,
 *    capabilities, diagnostics counters, device details (XORed with a key), parameter pages
 *    (written to a staging copy, committed by update), misc block, aux storage, forget stored
 *    data, reset, and the request to enter the bootloader.
 *  - bootloader mode, product 0x7002: only the vendor interface. 264-byte commands: firmware
 *    prepare, firmware page write, and reset back to normal mode. Once pages were written, the
 *    device reports as its version the first 4 bytes of the image (major, minor, build big endian).
 * An answer is the command with its status (pass 0, param error 2, not processed 0x0A) and params;
 * any other command is not processed. A mode change takes effect once its answer has been read and
 * makes every open handle fail (-1). HIDAPI_STUB_SERIAL and HIDAPI_STUB_VERSION ("1.2.300")
 * override the serial number and the firmware version.
 */
#include <fcntl.h>
#include <stdio.h>
#include <stdlib.h>
#include <unistd.h>
#include <string.h>
#include <wchar.h>

struct hid_device_info {
    char *path;
    unsigned short vendor_id, product_id;
    wchar_t *serial_number;
    unsigned short release_number;
    wchar_t *manufacturer_string, *product_string;
    unsigned short usage_page, usage;
    int interface_number;
    struct hid_device_info *next;
};

typedef struct hid_device_ { int iface, generation, fd; } hid_device;

enum { RESET = 1, VERSION = 3, READ_PARAM = 4, WRITE_PARAM = 5, UPDATE_PARAM = 6, FW_PREPARE = 12,
       FW_WRITE = 13, REQUEST_BOOTLOADER = 17, FORGET = 19, GET_DETAILS = 27, CAPABILITIES = 31,
       DIAGNOSTICS = 33, WRITE_AUX = 34, READ_MISC_BLOCK = 37, WRITE_MISC_BLOCK = 38 };
enum { PASS = 0, PARAM_ERROR = 2, NOT_PROCESSED = 0x0A };
enum { FW_BASE = 16384, FW_SIZE = 114688, PAYLOAD = 56 };

static int boot, pending, generation; /* mode; mode change waiting for its answer to be read */
static int flashed; /* firmware pages written since the last prepare */
static unsigned handled, failed, pages;
static unsigned char stored[1024], staging[1024], misc[128], aux[4096], image[FW_SIZE];
static unsigned char answer[264];
static int answer_len;

static const char *serial(void)
{
    const char *s = getenv("HIDAPI_STUB_SERIAL");
    return s ? s : "SN0001";
}

static unsigned get16(const unsigned char *b) { return b[0] | b[1] << 8; }
static unsigned get32(const unsigned char *b) { return get16(b) | get16(b + 2) << 16; }
static void put16(unsigned char *b, unsigned v) { b[0] = v; b[1] = v >> 8; }
static void put32(unsigned char *b, unsigned v) { put16(b, v); put16(b + 2, v >> 16); }

/* Both params 0 ask for the payload size and the capacity; else Param1 bytes at offset Param2 are
   read from or written to mem. A chunk that starts inside mem but runs past its end is cut there,
   as the callers move whole 56-byte chunks up to the end. */
static int chunk(const unsigned char *q, unsigned char *a, unsigned char *mem, unsigned cap, int write)
{
    unsigned n = get16(q + 2), off = get32(q + 4);
    if (n == 0 && off == 0) {
        put16(a + 2, PAYLOAD);
        put32(a + 4, cap);
        return PASS;
    }
    if (n == 0 || n > PAYLOAD || off >= cap)
        return PARAM_ERROR;
    if (n > cap - off)
        n = cap - off;
    memcpy(write ? mem + off : a + 8, write ? q + 8 : mem + off, n);
    return PASS;
}

/* The 256-byte details block: a 16-byte key derived from the serial, then the serial (32 bytes,
   zero padded) and hardware revision 3 (UInt16) as 236 bytes XORed with the key, then 4 zeros. */
static int details(unsigned char *a, unsigned n, unsigned off)
{
    unsigned char block[256] = { 0 }, *key = block, *d = block + 16;
    const char *s = serial();
    size_t len = strlen(s);
    int i;
    if (n > PAYLOAD || off >= sizeof block)
        return PARAM_ERROR;
    for (i = 0; i < 16; i++)
        key[i] = 0x5A ^ (i * 37) ^ (len ? s[i % len] : 0);
    strncpy((char *)d, s, 32);
    put16(d + 32, 3);
    for (i = 0; i < 236; i++)
        d[i] ^= key[i % 16];
    memcpy(a + 8, block + off, n < sizeof block - off ? n : sizeof block - off);
    return PASS;
}

/* Runs command q, fills the answer a (which starts as q's first 8 bytes) and returns the status. */
static int run(const unsigned char *q, unsigned char *a)
{
    unsigned v[3] = { 1, 2, 300 }, addr = get32(q + 4);
    const char *s;
    if (boot) {
        switch (q[0]) {
        case FW_PREPARE: memset(image, 0xFF, sizeof image); flashed = 0; return PASS;
        case FW_WRITE:
            if (addr < FW_BASE || addr > FW_BASE + FW_SIZE - 256)
                return PARAM_ERROR;
            memcpy(image + addr - FW_BASE, q + 8, 256);
            pages++;
            flashed = 1;
            return PASS;
        case RESET: pending = 1; return PASS;
        default: return NOT_PROCESSED;
        }
    }
    switch (q[0]) {
    case VERSION: /* Build goes big endian */
        if ((s = getenv("HIDAPI_STUB_VERSION")))
            sscanf(s, "%u.%u.%u", &v[0], &v[1], &v[2]);
        a[8] = v[0]; a[9] = v[1]; a[10] = v[2] >> 8; a[11] = v[2];
        if (flashed) /* the written firmware carries its version in its first 4 bytes */
            memcpy(a + 8, image, 4);
        return PASS;
    case CAPABILITIES: put32(a + 8, 0x11A); return PASS; /* Joystick|Speaker|Microphone|Dsp */
    case DIAGNOSTICS: put32(a + 8, handled); put32(a + 12, failed); put32(a + 16, pages); return PASS;
    case GET_DETAILS: return details(a, get16(q + 2), get32(q + 4));
    case READ_PARAM: return chunk(q, a, stored, sizeof stored, 0);
    case WRITE_PARAM: return chunk(q, a, staging, sizeof staging, 1);
    case UPDATE_PARAM: memcpy(stored, staging, sizeof stored); return PASS;
    case READ_MISC_BLOCK: return chunk(q, a, misc, sizeof misc, 0);
    case WRITE_MISC_BLOCK: return chunk(q, a, misc, sizeof misc, 1);
    case WRITE_AUX: return chunk(q, a, aux, sizeof aux, 1);
    case FORGET:
        memset(stored, 0, sizeof stored); memset(staging, 0, sizeof staging); memset(misc, 0, sizeof misc);
        return PASS;
    case RESET: return PASS;
    case REQUEST_BOOTLOADER: pending = 1; return PASS;
    default: return NOT_PROCESSED;
    }
}

int hid_init(void) { return 0; }

struct hid_device_info *hid_enumerate(unsigned short vid, unsigned short pid)
{
    struct hid_device_info *list = NULL, *e;
    unsigned short product = boot ? 0x7002 : 0x7001;
    const char *s = serial();
    char path[16];
    int i, k;
    if ((vid && vid != 0x1773) || (pid && pid != product))
        return NULL;
    for (i = boot ? 0 : 1; i >= 0; i--) { /* built from the back, so interface 0 comes first */
        e = calloc(1, sizeof *e);
        snprintf(path, sizeof path, "stub:%d", i);
        e->path = strdup(path);
        e->vendor_id = 0x1773;
        e->product_id = product;
        e->serial_number = calloc(strlen(s) + 1, sizeof(wchar_t));
        for (k = 0; s[k]; k++)
            e->serial_number[k] = (unsigned char)s[k];
        e->release_number = 0x0100;
        e->manufacturer_string = wcsdup(L"SelnoTor Speech");
        e->product_string = wcsdup(L"Speech Microphone");
        e->usage_page = i ? 0x0001 : 0xFF00;
        e->usage = i ? 0x04 : 0x01;
        e->interface_number = i;
        e->next = list;
        list = e;
    }
    return list;
}

void hid_free_enumeration(struct hid_device_info *e)
{
    while (e) {
        struct hid_device_info *next = e->next;
        free(e->path); free(e->serial_number); free(e->manufacturer_string); free(e->product_string);
        free(e);
        e = next;
    }
}

hid_device *hid_open_path(const char *path)
{
    hid_device *d;
    int i;
    if (sscanf(path, "stub:%d", &i) != 1 || i < 0 || i > (boot ? 0 : 1))
        return NULL;
    d = malloc(sizeof *d);
    d->iface = i;
    d->generation = generation;
    d->fd = open("/dev/null", O_RDONLY); /* held until closed, as hidraw holds its device node */
    return d;
}

void hid_close(hid_device *d) { close(d->fd); free(d); }

/* Feature reports reach only the vendor interface, and only through a handle of the current mode. */
static int valid(hid_device *d) { return d && d->generation == generation && d->iface == 0; }

int hid_send_feature_report(hid_device *d, const unsigned char *data, size_t length)
{
    unsigned char q[264] = { 0 };
    int status;
    if (!valid(d) || length < 2)
        return -1;
    memcpy(q, data + 1, length - 1 < sizeof q ? length - 1 : sizeof q); /* data[0] is the report id */
    answer_len = boot ? 264 : 64;
    memset(answer, 0, sizeof answer);
    memcpy(answer, q, 8);
    handled++;
    if ((status = run(q, answer)) != PASS)
        failed++;
    answer[1] = status;
    return (int)length;
}

int hid_get_feature_report(hid_device *d, unsigned char *data, size_t length)
{
    size_t n;
    if (!valid(d) || length < 1)
        return -1;
    n = length - 1 < (size_t)answer_len ? length - 1 : (size_t)answer_len;
    memcpy(data + 1, answer, n);
    if (pending) { /* the device leaves and comes back in the other mode */
        pending = 0;
        boot = !boot;
        generation++;
    }
    return (int)n + 1;
}
