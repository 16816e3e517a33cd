/*
 * Part of the Android Resource class: Styleable attribute arrays, which stay null until assigned,
 * and two layout ids declared as constants.
 */
namespace ElsaRel.Droid
{
    public partial class Resource
    {
        public partial class Styleable
        {
            // Assigned by the static constructor in Resource.designer.cs.
            public static int[]
                ActionBar, ActionBarLayout, ActionMenuItemView, ActionMenuView, ActionMode, ActivityChooserView,
                AlertDialog, AnimatedStateListDrawableCompat, AnimatedStateListDrawableItem,
                AnimatedStateListDrawableTransition, AppBarLayout, AppBarLayoutStates, AppBarLayout_Layout,
                AppCompatImageView, AppCompatSeekBar, AppCompatTextHelper, AppCompatTextView, AppCompatTheme,
                BottomAppBar, BottomNavigationView, BottomSheetBehavior_Layout, ButtonBarLayout, CardView, Chip,
                ChipGroup, CirclePageIndicator, CollapsingToolbarLayout, CollapsingToolbarLayout_Layout,
                ColorStateListItem, CompoundButton, CoordinatorLayout, CoordinatorLayout_Layout, DesignTheme,
                DrawerArrowToggle, FloatingActionButton, FloatingActionButton_Behavior_Layout, FlowLayout,
                FontFamily, FontFamilyFont, ForegroundLinearLayout, GradientColor, GradientColorItem,
                ItemsViewRendererTheme, LinearLayoutCompat, LinearLayoutCompat_Layout, ListPopupWindow,
                LoadingImageView, MapAttrs, MaterialButton, MaterialCardView, MaterialComponentsTheme,
                MediaRouteButton, MenuGroup, MenuItem, MenuView, NavigationView, PopupWindow,
                PopupWindowBackgroundState, ProgressWheel, RecycleListView, RecyclerView, ScrimInsetsFrameLayout,
                ScrollingViewBehavior_Layout, ScrollViewRendererTheme, SearchView, SignInButton, Snackbar,
                SnackbarLayout, Spinner, StateListDrawable, StateListDrawableItem, SwitchCompat, TabItem,
                TabLayout, TextAppearance, TextInputLayout, ThemeEnforcement, Toolbar, View, ViewBackgroundHelper,
                ViewPagerIndicator, ViewStubCompat;
        }

        // Layout ids (type 0x7f0c in this app's aapt numbering, as 0x7f08 is its drawables).
        public class Layout
        {
            /// <summary>
            /// 2131492864 is 0x7F0C0000, meaning package 0x7F, type 0x0C, entry 0; Toolbar is entry
            /// 1. Because these are const, their values are compiled into any code that uses them,
            /// so a renumbering needs that code rebuilt.
            /// </summary>
            public const int Tabbar = 2131492864;
            public const int Toolbar = 2131492865;
        }
    }
}
