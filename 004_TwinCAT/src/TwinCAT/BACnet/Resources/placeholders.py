#!/usr/bin/env python3
"""Writes the blank 16x16 placeholder images that the code loads as TwinCAT.BACnet.Resources.*
(the real artwork is not in the repository). Run in this folder."""
import struct, zlib

W = H = 16
ICONS = ['InEdit', 'WriteProt', 'MagicColumn', 'InWbp', 'InWbpNotYet', 'WarnIcon',
         'Event_ToFault', 'Event_ToOffnormal', 'Event_ToNormal', 'Alarm_ToFault', 'Alarm_ToOffnormal',
         'Alarm_ToNormal', 'Acked', 'Ack', 'CovNotification', 'BACnetClient', 'BACnetServer', 'BACnetObject',
         'BACnetProperty', 'BACnetPropertyChecked', 'BACnetObjectChecked', 'StructuredView',
         'PropWriteDisabled', 'PropWriteEnabled', 'PropWriteDisabledOnly', 'PropWriteEnabledOnly']
PNGS = ['BACnet_Date', 'BACnet_DateRange', 'BACnet_HolidayCalendar', 'BACnet_WeekAndDay']
# one per BACnetObjectTypeShort member (PropertySelectionDialog)
OBJECT_ICONS = ['AI', 'AO', 'AV', 'BI', 'BO', 'BV', 'CAL', 'CMD', 'DEV', 'EE', 'FILE', 'GROUP', 'LOOP', 'MI',
                'MO', 'NC', 'PROG', 'SCHED', 'AVG', 'MV', 'TLOG', 'LSP', 'LSZ', 'ACC', 'PC', 'ELOG', 'GGROUP',
                'TLM', 'LOAD', 'VIEW']

def ico():  # 1 bit per pixel, all transparent
    img = (struct.pack('<IiiHHIIiiII', 40, W, H * 2, 1, 1, 0, 0, 0, 0, 2, 0) + b'\0\0\0\0\xff\xff\xff\0'
           + b'\0' * (4 * H) + b'\xff\xff\0\0' * H)
    return struct.pack('<HHH', 0, 1, 1) + struct.pack('<BBBBHHII', W, H, 2, 0, 1, 1, len(img), 22) + img

def bmp():  # 1 bit per pixel, white
    px = b'\0' * (4 * H)
    off = 14 + 40 + 8
    return (b'BM' + struct.pack('<IHHI', off + len(px), 0, 0, off)
            + struct.pack('<IiiHHIIiiII', 40, W, H, 1, 1, 0, len(px), 2835, 2835, 2, 0)
            + b'\xff\xff\xff\0\0\0\0\0' + px)

def png():  # RGBA, all transparent
    def chunk(t, d):
        return struct.pack('>I', len(d)) + t + d + struct.pack('>I', zlib.crc32(t + d) & 0xffffffff)
    raw = b''.join(b'\0' + b'\0' * (W * 4) for _ in range(H))
    return (b'\x89PNG\r\n\x1a\n' + chunk(b'IHDR', struct.pack('>IIBBBBB', W, H, 8, 6, 0, 0, 0))
            + chunk(b'IDAT', zlib.compress(raw, 9)) + chunk(b'IEND', b''))

for n in ICONS:
    open(n + '.ico', 'wb').write(ico())
for n in PNGS:
    open(n + '.png', 'wb').write(png())
for n in OBJECT_ICONS:
    open('ObjectIcons.' + n + '.bmp', 'wb').write(bmp())
